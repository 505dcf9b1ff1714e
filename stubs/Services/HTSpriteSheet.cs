// Stand-in for the HTSpriteSheet component (a sprite-sheet animation on a quad): plain here, it
// keeps the size and rotation settings the game gives it and draws nothing.
using UnityEngine;

public class HTSpriteSheet : MonoBehaviour
{
    public Vector3 sizeStart = new Vector3(1f, 1f, 1f);
    public Vector3 sizeEnd = new Vector3(1f, 1f, 1f);
    public float rotationStart;
    public float rotationEnd;
}
