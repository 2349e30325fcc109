// Stand-in for the engine's UI (UnityEngine.UI): nothing is drawn; a Text prints a line when its
// text changes, and an Image keeps its fill amount.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string shown;

        public string text
        {
            get => shown;
            set
            {
                if (value != shown)
                {
                    shown = value;
                    Host.Print("text", gameObject.name + ": " + value);
                }
            }
        }

        public bool IsActive() => !destroyed && gameObject.activeInHierarchy;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }
}
