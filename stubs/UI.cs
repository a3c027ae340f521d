// Stand-in for the Unity engine's UI text (see UnityEngine.cs).
namespace UnityEngine.UI;

public class Text : Behaviour {
    public string text;
    public Color color;
}
