using UnityEngine;

/// <summary>
/// Basic top down game demo
/// </summary>
public class TopDownGameManagement : MonoBehaviour
{
    public Texture2D cursorTexture;

    private void Awake()
    {
        //Change the default cursor to a custom texture. In this case the cursor is a large crosshair
        Cursor.SetCursor(cursorTexture, Vector2.one * (cursorTexture.width * 0.5f), CursorMode.Auto);
    }
}
