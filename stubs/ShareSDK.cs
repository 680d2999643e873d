// Stand-in for ShareSDK (cn.sharesdk.unity3d): there is no share service here, so the share list records and prints what it would share.
using UnityEngine;

namespace cn.sharesdk.unity3d;

public enum ContentType { Image }

public class ShareContent
{
    public string imagePath;

    public void SetImagePath(string path) => imagePath = path;
    public void SetShareType(int type) { }
}

public class ShareSDK : MonoBehaviour
{
    public ShareContent shown;

    public void ShowPlatformList(int[] platforms, ShareContent content, int x, int y)
    {
        shown = content;
        print("share list: " + content.imagePath);
    }
}
