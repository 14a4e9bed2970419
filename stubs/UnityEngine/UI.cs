// Stand-in for Unity's UI components, which come with the engine that this machine lacks: they
// hold what the screen would show, and a button click runs its listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (var call in listeners.ToArray()) call();
            }
        }
    }
}
