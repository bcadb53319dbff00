// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): the fields and events the
// scripts use, nothing drawn. The host clicks a button by invoking its onClick.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction _calls;

        public void AddListener(UnityAction call)
        {
            _calls += call;
        }

        public void RemoveListener(UnityAction call)
        {
            _calls -= call;
        }

        public void Invoke()
        {
            _calls?.Invoke();
        }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> _calls;

        public void AddListener(UnityAction<T0> call)
        {
            _calls += call;
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            _calls -= call;
        }

        public void Invoke(T0 arg0)
        {
            _calls?.Invoke(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public void SetNativeSize()
        {
            ((RectTransform)transform).rect = new Rect(0, 0, sprite.rect.width, sprite.rect.height);
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;

        public UnityEvent onClick { get; } = new UnityEvent();

        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    /// <summary>A value from 0 to 1; onValueChanged fires when it changes.</summary>
    public class Slider : MonoBehaviour
    {
        float _value;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        public float value
        {
            get { return _value; }
            set
            {
                // The range is fixed at 0 to 1 in this stub, with no minValue, maxValue or
                // wholeNumbers; Unity's Slider clamps to its own minValue and maxValue, which
                // start at 0 and 1.
                value = Mathf.Clamp(value, 0f, 1f);
                if (value == _value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
