// Stand-in for Unity's UI (UnityEngine.UI): nothing is drawn; the components keep what the
// scripts set, and a Button's onClick calls its listeners when invoked.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public float fillAmount = 1f;
        public bool raycastTarget = true;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    call();
            }
        }
    }
}
