using UnityEngine;
using UnityEngine.UI.Extensions;

//////////////////////////////////////////////////
// pointer
//////////////////////////////////////////////////
public class pointer : MonoBehaviour
{
  //////////////////////////////////////////////////
  // members
  //////////////////////////////////////////////////
  public RectTransform rt;
  public UILineRenderer line;
  public GameObject circle;
  public Transform target;
  public Vector3 position;

  //////////////////////////////////////////////////
  // set_target
  //////////////////////////////////////////////////
  public void set_target(Transform t)
  {
    target = t;
  }

  //////////////////////////////////////////////////
  // Update
  //////////////////////////////////////////////////
  public void Update()
  {
    if(target != null)
    {
      //convert the target's (which is the marker we're pointing to) xyz position to local 2D screen coords
      position = GameManager.instance.map.camera_map.WorldToScreenPoint(target.position);

      //check the marker (the one we're getting a screen position for) is behind camera, this prevents the ui doubling up in 360 degree rotation
      if (position.z < 0)
      {
        // A point behind the camera projects mirrored, so both axes are flipped to place the
        // pointer on the side facing the marker and stop it from doubling up.
        position.x *= -1;
        position.y *= -1;
      }

      //we don't need the Z coordinate any more so we can overwrite this
      position.z = 0;

      //move the circle ui element to the marker's screen position
      circle.transform.position = position;

      //update the line renderer. m_points[1] is the point at the end of the line we are using to follow our "marker"
      RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, position, null, out line.m_points[1]);

      // m_points is changed directly, so the line has to be marked dirty before it redraws.
      line.SetAllDirty();
    }
  } // Update
} // pointer
