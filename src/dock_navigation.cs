using UnityEngine;
using UnityEngine.UI;

//////////////////////////////////////////////////
// dock_navigation
//////////////////////////////////////////////////
public class dock_navigation : MonoBehaviour
{
  //////////////////////////////////////////////////
  // members
  //////////////////////////////////////////////////
  [Header("HUD")]
  public GameObject hud;
  // circles
  public Image circle_general;
  /// <summary>
  /// The rings mark the selected berth. Each circle/ring pair stands for one berth index, from
  /// general as 0 up to F as 6.
  /// </summary>
  public Image ring_general;
  public Image circle_A;
  public Image ring_A;
  public Image circle_B;
  public Image ring_B;
  public Image circle_C;
  public Image ring_C;
  public Image circle_D;
  public Image ring_D;
  public Image circle_E;
  public Image ring_E;
  public Image circle_F;
  public Image ring_F;

  public GameObject button_left;
  public GameObject button_right;

  /// <summary>
  /// This touchbox is registered with the camera rig in load_metadata so drags on the dock screen
  /// orbit the camera.
  /// </summary>
  public touchbox touchbox;

  /// <summary>
  /// This records which side of the berth the camera is viewing. It flips the meaning of left and
  /// right in move_left and move_right and keeps Update from reapplying the same state every frame.
  /// </summary>
  public bool front_side_facing;

  //////////////////////////////////////////////////
  // load_metadata
  //////////////////////////////////////////////////
  public void load_metadata()
  {
    // register touch
    GameManager.instance.rig_camera.register_touchbox(touchbox);

    // reset
    hud.gameObject.SetActive(false);
    // Every ring starts hidden so only the current berth's ring shows after the switch below.
    ring_general.gameObject.SetActive(false);
    ring_A.gameObject.SetActive(false);
    ring_B.gameObject.SetActive(false);
    ring_C.gameObject.SetActive(false);
    ring_D.gameObject.SetActive(false);
    ring_E.gameObject.SetActive(false);
    ring_F.gameObject.SetActive(false);

    // if we're not in port
    if(!GameManager.instance.current_marina.port)
    {
      // enable
      hud.gameObject.SetActive(true);

      // for each marina boat point, load the state and circle icon color
      for(int i = 0; i < GameManager.instance.current_marina.boat_points.Length; i++)
      {
        // Only the first seven berths get a circle; boat_points past index 6 are skipped without
        // any icon.
        switch(i)
        {
          case 0:
            GameManager.instance.current_marina.boat_points[i].load_state(circle_general);
          break;

          case 1:
            GameManager.instance.current_marina.boat_points[i].load_state(circle_A);
          break;

          case 2:
            GameManager.instance.current_marina.boat_points[i].load_state(circle_B);
          break;

          case 3:
            GameManager.instance.current_marina.boat_points[i].load_state(circle_C);
          break;

          case 4:
            GameManager.instance.current_marina.boat_points[i].load_state(circle_D);
          break;

          case 5:
            GameManager.instance.current_marina.boat_points[i].load_state(circle_E);
          break;

          case 6:
            GameManager.instance.current_marina.boat_points[i].load_state(circle_F);
          break;
        }
      }

      // enable current boat point ring
      switch(GameManager.instance.current_boat_point.index)
      {
        case 0:
          ring_general.gameObject.SetActive(true);
        break;

        case 1:
          ring_A.gameObject.SetActive(true);
        break;

        case 2:
          ring_B.gameObject.SetActive(true);
        break;

        case 3:
          ring_C.gameObject.SetActive(true);
        break;

        case 4:
          ring_D.gameObject.SetActive(true);
        break;

        case 5:
          ring_E.gameObject.SetActive(true);
        break;

        case 6:
          ring_F.gameObject.SetActive(true);
        break;
      }

      // enable buttons
      button_left.SetActive(true);
      // Both arrows start enabled; the side check below may hide one of them at an end berth.
      button_right.SetActive(true);
    }

    ////////////////////////////////////////////////////////////
    // camera side checks
    ////////////////////////////////////////////////////////////

    // set default navigation icons based on active dock and slip
    if(GameManager.instance.current_marina.boat_points.Length > 1)
    {
      // The orbit angle plus a half turn on the marina yaw, as Update compares it, so both choose
      // the same side.
      float angle = GameManager.instance.rig_camera.vcam_freelook.m_XAxis.Value + (GameManager.instance.current_marina.transform.eulerAngles.y + 180);

      // we're between the side-switch angles
      if(angle > GameManager.instance.current_boat_point.side_switch_min_angle && angle <= GameManager.instance.current_boat_point.side_switch_max_angle)
      {
        // this marina point linear navigation is special
        if(GameManager.instance.current_boat_point.side_switch_front_facing)
        {
          // make it front-facing
          front_side_facing = true;

          // only limit buttons for boat spots at either end
          if(GameManager.instance.current_boat_point.index == 0 || GameManager.instance.current_boat_point.index >= GameManager.instance.current_marina.boat_points.Length - 1)
          {
            // show left button
            button_left.SetActive(true);
            // Berths at index 0 or at the marina's last index are ends of the row, so only the
            // arrow that points back into the row is shown. Middle berths keep both arrows.
            button_right.SetActive(false);
          }
        }

        // the rest are not special
        else
        {
          // make it back-facing
          front_side_facing = false;

          // only limit buttons for boat spots at either end
          if(GameManager.instance.current_boat_point.index == 0 || GameManager.instance.current_boat_point.index >= GameManager.instance.current_marina.boat_points.Length - 1)
          {
            // show right button
            button_left.SetActive(false);
            button_right.SetActive(true);
          }
        }

      }

      // we're swept around to the opposite side
      else
      {
        // this marina point linear navigation is special
        if(GameManager.instance.current_boat_point.side_switch_front_facing)
        {
          // make it back-facing
          front_side_facing = false;

          // only limit buttons for boat spots at either end
          if(GameManager.instance.current_boat_point.index == 0 || GameManager.instance.current_boat_point.index >= GameManager.instance.current_marina.boat_points.Length - 1)
          {
            // show right button
            button_left.SetActive(false);
            button_right.SetActive(true);
          }
        }

        // the rest are not special
        else
        {
          // make it front-facing
          front_side_facing = true;

          // only limit buttons for boat spots at either end
          if(GameManager.instance.current_boat_point.index == 0 || GameManager.instance.current_boat_point.index >= GameManager.instance.current_marina.boat_points.Length - 1)
          {
            // show left button
            button_left.SetActive(true);
            button_right.SetActive(false);
          }
        }
      }

    }
    else
    {
      // disable both buttons
      button_left.SetActive(false);
      // A marina with one berth or none has nowhere to go, so both arrows are hidden.
      button_right.SetActive(false);
    }


  } // load_metadata

  //////////////////////////////////////////////////
  // move_left
  //////////////////////////////////////////////////
  public void move_left()
  {
    // start from current boat point
    int new_boat_point_id = GameManager.instance.current_boat_point.index;

    // increment
    int increment = 1;
    // invert_index_increment swaps the direction of the step for berths whose indices run opposite
    // to the screen direction.
    if(GameManager.instance.current_boat_point.invert_index_increment)
    {
      increment = -1;
    }

    // side_switch_front_facing and front_side_facing both flip the step, so two inversions
    // together cancel each other out.
    if(GameManager.instance.current_boat_point.side_switch_front_facing)
    {
      if(front_side_facing)
      {
        new_boat_point_id -= increment;
      }
      else
      {
        new_boat_point_id += increment;
      }
    }
    else
    {
      if(front_side_facing)
      {
        new_boat_point_id += increment;
      }
      else
      {
        new_boat_point_id -= increment;
      }
    }

    // No bounds check is made. The arrow hiding at index 0 and at the marina's last index is what
    // is relied on to keep the index inside boat_points.
    GameManager.instance.current_boat_point = GameManager.instance.current_marina.boat_points[new_boat_point_id];


    // refresh
    ui_hud.instance.dock.load_metadata();

  } // move_left

  //////////////////////////////////////////////////
  // move_right
  //////////////////////////////////////////////////
  public void move_right()
  {
    // start from current boat point
    int new_boat_point_id = GameManager.instance.current_boat_point.index;

    // increment
    int increment = 1;
    if(GameManager.instance.current_boat_point.invert_index_increment)
    {
      increment = -1;
    }

    if(GameManager.instance.current_boat_point.side_switch_front_facing)
    {
      if(front_side_facing)
      {
        new_boat_point_id += increment;
      }
      else
      {
        new_boat_point_id -= increment;
      }
    }
    else
    {
      if(front_side_facing)
      {
        new_boat_point_id -= increment;
      }
      else
      {
        new_boat_point_id += increment;
      }
    }

    // Depends on the same arrow hiding as move_left to stay inside the array.
    GameManager.instance.current_boat_point = GameManager.instance.current_marina.boat_points[new_boat_point_id];

    // refresh
    ui_hud.instance.dock.load_metadata();

  } // move_right

  //////////////////////////////////////////////////
  // Update
  //////////////////////////////////////////////////
  private void Update()
  {
    // only play this game if there are boat points to swtich between
    if(GameManager.instance.current_marina.boat_points.Length <= 1)
    {
      // With one berth or none there is nothing to navigate to, so the per-frame side check is
      // skipped.
      return;
    }

    ////////////////////////////////////////////////////////////
    // camera side checks
    ////////////////////////////////////////////////////////////

    // add a half turn to marina yaw
    float camera_angle_formatted = GameManager.instance.rig_camera.vcam_freelook.m_XAxis.Value + (GameManager.instance.current_marina.transform.eulerAngles.y + 180);

    // we're between the side-switch angles
    if(camera_angle_formatted > GameManager.instance.current_boat_point.side_switch_min_angle && camera_angle_formatted <= GameManager.instance.current_boat_point.side_switch_max_angle)
    {
      // this marina point linear navigation is special
      if(GameManager.instance.current_boat_point.side_switch_front_facing)
      {
        // this point just flipped to left-hand direction control
        if(!front_side_facing)
        {
          //make it front-facing
          front_side_facing = true;

          // only limit buttons for boat spots at either end
          if(GameManager.instance.current_boat_point.index == 0 || GameManager.instance.current_boat_point.index >= GameManager.instance.current_marina.boat_points.Length - 1)
          {
            // show left button
            button_left.SetActive(true);
            button_right.SetActive(false);
          }
        }
      }

      // the rest are not special
      else
      {
        // this point just flipped to reversed direction
        if(front_side_facing)
        {
          //make it reversed
          front_side_facing = false;

          // only limit buttons for boat spots at either end
          if(GameManager.instance.current_boat_point.index == 0 || GameManager.instance.current_boat_point.index >= GameManager.instance.current_marina.boat_points.Length - 1)
          {
            // show right button
            button_left.SetActive(false);
            button_right.SetActive(true);
          }
        }
      }

    }

    // we're swept around to the opposite side
    else
    {
      // this marina point linear navigation is special
      if(GameManager.instance.current_boat_point.side_switch_front_facing)
      {
        // this point just flipped to right-hand direction control
        if(front_side_facing)
        {
          //make it reversed
          front_side_facing = false;

          // only limit buttons for boat spots at either end
          if(GameManager.instance.current_boat_point.index == 0 || GameManager.instance.current_boat_point.index >= GameManager.instance.current_marina.boat_points.Length - 1)
          {
            // show right button
            button_left.SetActive(false);
            button_right.SetActive(true);
          }
        }
      }

      // the rest are not special
      else
      {
        // this point just flipped to normal direction
        if(!front_side_facing)
        {
          //make it normal
          front_side_facing = true;

          // only limit buttons for boat spots at either end
          if(GameManager.instance.current_boat_point.index == 0 || GameManager.instance.current_boat_point.index >= GameManager.instance.current_marina.boat_points.Length - 1)
          {
            // show left button
            button_left.SetActive(true);
            button_right.SetActive(false);
          }
        }
      }
    }

  } // Update

} // dock_navigation
