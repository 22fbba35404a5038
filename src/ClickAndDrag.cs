using UnityEngine;


/// <summary>
/// Implements a simple control to move a player. It also renders a line from where the 
/// mouse-down was to better support understanding of drag-gestures.
/// </summary>
public class ClickAndDrag : Photon.MonoBehaviour
{
    private Vector3 camOnPress;
    private bool following = false;
    private float factor = -0.1f;

    public ClickAndDrag()
    {}

    private void Update()
    {
        if (!this.photonView.isMine)
        {
            // the drag-gesture is only for owner of a view (not for remote objects)
            return;
        }

        // find InputToEvent reference or return

        InputToEvent inpToEvent = Camera.main.GetComponent<InputToEvent>();
        if (inpToEvent == null)
        {
            return;
        }

        // create the new position if drag-gesture was made or reset offset otherwise
        if (!this.following)
        {
            if (inpToEvent.Dragging)
            {
                // The object's position when the drag starts is the anchor for the whole gesture.
                this.camOnPress = this.transform.position;
                this.following = true;
            }
            else
            {
                return;
            }
        }
        else if (inpToEvent.Dragging)
        {
            // The factor -0.1 maps screen drag to world x and z: a drag of (100, 50) targets the
            // anchor plus (10, 0, 5).
            Vector3 pos = this.camOnPress - new Vector3(inpToEvent.DragVector.x, 0.0f, inpToEvent.DragVector.y) * this.factor;
            // It eases toward the target by deltaTime × 0.5 per frame, about 0.8% at 60 fps, so it
            // trails the drag.
            this.transform.position = Vector3.Lerp(this.transform.position, pos, Time.deltaTime* 0.5f);
        }
        else
        {
            // Releasing the drag clears the anchor; the next drag captures a new one.
            this.camOnPress = Vector3.zero; // reset
            this.following = false;
        }
    }
}
