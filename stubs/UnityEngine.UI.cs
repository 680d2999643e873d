// Stand-in for Unity's UI (UnityEngine.UI): the state of images, texts and buttons; nothing is drawn.
using System;

namespace UnityEngine.UI;

public class Image : Behaviour
{
    public Sprite overrideSprite;

    public void SetNativeSize() { }
}

public class Text : Behaviour
{
    public string text;
    public Color color = new(0, 0, 0, 1);
}

public struct ColorBlock
{
    public Color disabledColor;
}

public class Button : Behaviour
{
    public ClickEvent onClick = new();
    public bool interactable = true;
    public ColorBlock colors;

    // Invoke() is the click.
    public class ClickEvent
    {
        private Action listeners;

        public void AddListener(Action listener) => listeners += listener;
        public void Invoke() => listeners?.Invoke();
    }
}
