/*
 * Runs a joystick-driven fishing minigame as a per-frame state machine over fish_state. After a
 * random delay a fish appears, swims to the float, nibbles through a chain of tween callbacks, and
 * then either swallows the bait or escapes. While the fish is hooked, it darts between random
 * escape targets with energy that drains and recovers, and a net ring shrinks while the fish stays
 * inside it and grows while it is outside. Update advances the state, eases the rod head toward
 * the joystick target and drags the float or fish, and refresh_display redraws the line as a
 * Bezier split into above- and under-water segments. init starts each round, and success or
 * failure stops play and reports to fish_manager.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;
public class Fishing_Game_manager : MonoBehaviour
{

    public Transform fish_trans;
    public Image fish_img;
    public Transform fish_mouth_trans;
    public Transform net_trans;
    public Image net_img;
    public Transform bouy_trans;
    public Image bouy_img;
    public Transform bouy_subobj_trans;
    public Transform bouy_img_trans;
    public Transform escape_target_trans;
    public Transform rod_head_trans;
    public LineRenderer above_water_line;
    public LineRenderer under_water_line;
    public Transform control_point_1_trans;
    public Transform control_point_2_trans;
    public Fish_menu_mamager fish_manager;

    /// <summary>
    /// The point the rod head eases toward, compared against the rod's world position. The joystick
    /// callback sets it, and init seeds it from the rod's own position.
    /// </summary>
    private Vector2 rod_move_target_pos = Vector2.zero;
    /// <summary>
    /// The local-space point that set_rod_angle measures the rod head's angle from.
    /// </summary>
    private Vector3 fishman_pos = new Vector3(200, -200, 0);
    /// <summary>
    /// The line is sampled in 100 Bezier steps. The first 60 go to the above-water renderer and the
    /// rest to the under-water one, with step 60 written to both so the segments join.
    /// </summary>
    private int beizer_total_points = 100;
    private int beizer_above_water_points = 60;

    private Fish_State fish_state;
    private bool is_in_area = true;
    private float delay_timer;
    private float rest_timer;
    /// <summary>
    /// Set to 5 plus the init argument. It raises swim and turn speeds and divides tween durations
    /// and drag resistance, so a higher value gives a quicker fish.
    /// </summary>
    private int fish_deft;
    /// <summary>
    /// Scales the hooked fish's swim and turn speed. It drains over time and on each struggle, is
    /// floored at 1, and resets to 5 after more than three seconds at 1.
    /// </summary>
    private float fish_energy;
    /// <summary>
    /// Nibble cycles left before the fish swallows the bait.
    /// </summary>
    private int fish_check_save_times;
    /// <summary>
    /// Net ring scale, kept between 1.5 and 6. The catch radius is 40 units per scale unit.
    /// </summary>
    private float fish_net_scale;
    private float fish_struggle_once_timer;
    /// <summary>
    /// Seconds spent in the current in-net or out-of-net condition. It also drives the net colour
    /// fade.
    /// </summary>
    private float fish_net_timer;
    /// <summary>
    /// Compared with is_fish_in_net_last, which holds the previous frame's value, so the timer
    /// restarts when the fish crosses the ring edge.
    /// </summary>
    private bool is_fish_in_net;
    private bool is_fish_in_net_last;
    Vector2 delt_v = Vector2.zero;
    private Bezier myBezier;
    Vector3 end_pos;

    /// <summary>
    /// Gates all per-frame simulation. refresh_display still runs while this is false.
    /// </summary>
    private bool is_gaming = false;

    /// <summary>
    /// Fish_Free is held only while the new fish grows in, and Fish_Escaped is set by
    /// fish_disappear. Update has no branch for either, so only the rod and line move in those
    /// states.
    /// </summary>
    private enum Fish_State
    {
        No_Fish,
        Fish_Free,
        Fish_To_Bait,
        Fish_Biting,
        Fish_Biten,
        Fish_Escaping,
        Fish_Escaped,
    }
    // Use this for initialization
    void Awake()
    {
        // Routes the shared UI joystick callbacks to this manager by assignment, so any handler
        // previously stored there is replaced.
        Define.UI_Root_mngr.JoyStick_Move = joystick_move;
        Define.UI_Root_mngr.JoyStick_MoveEnd = joystick_move_end;

    }

    void Start()
    {
        // Sizes the renderers to the split: 61 vertices above water (steps 0–60) and 40 below
        // (steps 60–99).
        above_water_line.SetVertexCount(beizer_above_water_points + 1);
        under_water_line.SetVertexCount(beizer_total_points - beizer_above_water_points);
    }


    /// <summary>
    /// Resets one round. The fish and net are hidden, the rod head is placed at random with y at
    /// least 50 from zero on either side, and the float is placed at random at full opacity and
    /// size. A fish then appears after 2 to 5 seconds. With the default deft of 1, fish_deft is 6.
    /// </summary>
    public void init(int deft = 1, float energy = 11)
    {
        fish_deft = 5 + deft;
        fish_energy = energy;
        fish_img.enabled = false;
        net_img.enabled = false;
        rod_head_trans.localPosition = Common.set_v3(Random.Range(-100,100), Random.Range(50,100)*Common.get_random_sign(), 0);
        // The target starts at the rod's own position, so the rod stays put until the joystick
        // moves.
        rod_move_target_pos = rod_head_trans.position;
        set_rod_angle();
        bouy_trans.localPosition = Common.set_v2(Random.Range(-100, 100), Random.Range(-50, 50));
        bouy_img.color = Color.white;
        bouy_subobj_trans.localPosition = Common.set_v3(0, 21, 0);
        bouy_subobj_trans.localScale = Common.set_v3(1, 1, 1);

        fish_state = Fish_State.No_Fish;
        delay_timer = Random.Range(2f, 5f);
        is_gaming = true;

        // While the fishing tutorial is not marked done, it is advanced and the joystick is hidden
        // until a tutorial click brings it back.
        if (!TutoralManager.getInstance().get_tutoral_state(Define.Tutoral_Type.FishingTutoral))
        {
            TutoralManager.getInstance().Next(Define.Tutoral_Type.FishingTutoral);
            Define.UI_Root_mngr.JoyStick.SetActive(false);
        }

    }

    /// <summary>
    /// Tutorial click handler that resumes play and shows the joystick again.
    /// </summary>
    void tutoral_onclick2()
    {
        is_gaming = true;
        Define.UI_Root_mngr.JoyStick.SetActive(true);
    }


    // Update is called once per frame
    void Update()
    {
        if(is_gaming)
        {
            switch(fish_state)
            {
                case Fish_State.No_Fish:
                    delay_timer -= Time.deltaTime;
                    if (delay_timer <= 0)
                    {
                        set_new_fish();
                    }
                    break;
                case Fish_State.Fish_To_Bait:
                    update_fish_to_bait();
                    break;
                case Fish_State.Fish_Biting:
                    update_fish_biting();
                    break;
                case Fish_State.Fish_Biten:
                    // At tutorial step 4 the hooked state advances the tutorial and pauses the
                    // game. The struggle, net, rod and line updates still run for this frame.
                    if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.FishingTutoral && TutoralManager.getInstance().currentStep == 4)
                    {
                        TutoralManager.getInstance().Next(Define.Tutoral_Type.FishingTutoral);
                        Define.UI_Root_mngr.JoyStick.SetActive(true);
                        is_gaming = false;
                    }
                    else
                    {
                        is_gaming = true;
                    }
                                      
                    update_fish_struggle();
                    update_net_check();
                    check_is_fish_in_net();
                    break;
                case Fish_State.Fish_Escaping:
                    update_fish_escape();
                    break;
            }	

            // The rod and line follow every frame in any state while play is on.
            update_rod_control();
            update_line_drag();
        }
        // Drawn even while paused, so the line and net stay on screen.
        refresh_display();
    }
    /// <summary>
    /// Maps the stick vector to a rod target: each axis is multiplied by 300 and y is shifted down
    /// by 198. For example, (0.5, 0) gives (150, -198).
    /// </summary>
    void joystick_move(Vector2 v)
    {
        delt_v = v;

        rod_move_target_pos.x = delt_v.x * 300f;
        rod_move_target_pos.y = delt_v.y * 300f -198;
    }
    void joystick_move_end(Vector2 v)
    {

        // On release at tutorial step 5, the tutorial advances, the joystick hides and
        // tutoral_onclick2 is assigned as the OnClick handler.
        if (TutoralManager.getInstance().current_type == Define.Tutoral_Type.FishingTutoral && TutoralManager.getInstance().currentStep == 5)
        {
            TutoralManager.getInstance().Next(Define.Tutoral_Type.FishingTutoral);
            Define.UI_Root_mngr.JoyStick.SetActive(false);
            TutoralManager.getInstance().OnClick -= tutoral_onclick2;
            TutoralManager.getInstance().OnClick = tutoral_onclick2;
        }
        // Only delt_v changes here. The rod target keeps its last value, so the rod stays where
        // the stick left it.
        delt_v = v;

    }

    /// <summary>
    /// Moves the rod head in a straight line toward the target at up to 1000 units per second, and
    /// stops within 5 units. At 60 fps a rod 300 units away covers about 16.7 units per frame.
    /// </summary>
    private void update_rod_control()
    {
        float x_dis = rod_move_target_pos.x - rod_head_trans.position.x;
        float y_dis = rod_move_target_pos.y - rod_head_trans.position.y;
        float dis = Mathf.Sqrt(x_dis * x_dis + y_dis * y_dis);
        if (dis <= 5)
        {
            return;
        }
        float delt_dis = Mathf.Min(dis, 1000 * Time.deltaTime);
        rod_head_trans.position = Common.set_v3(rod_head_trans.position.x + delt_dis * x_dis / dis, rod_head_trans.position.y + delt_dis * y_dis / dis, 0);
        set_rod_angle();
    }

    /// <summary>
    /// Turns the rod head to the 0–360 degree angle of the vector from fishman_pos to its local
    /// position.
    /// </summary>
    private void set_rod_angle()
    {
        rod_head_trans.localEulerAngles = Common.set_v3(0, 0, get_two_points_angle(rod_head_trans.localPosition, fishman_pos));
    }
    /// <summary>
    /// Once the fish is hooked, the pull acts on the fish's heading. Otherwise it drags the float.
    /// </summary>
    private void update_line_drag()
    {
        switch(fish_state)
        {
            case Fish_State.Fish_Biten:
                drag_fish();
                break;
            default:
                drag_bouy();
                break;
        }
    }

    /// <summary>
    /// Inside the ring, the scale shrinks one unit per second down to 1.5, and once it is below
    /// 2.5, more than a second of unbroken stay gives success. From the hook scale of 5, this takes
    /// about 3.5 s. Outside the ring, the scale grows back to 6, and more than a second outside
    /// lets the fish escape.
    /// </summary>
    private void update_net_check()
    {
        if (is_fish_in_net)
        {
            fish_net_scale -= Time.deltaTime;
            if (fish_net_scale < 1.5f)
            {
                fish_net_scale = 1.5f;
            }
            if (fish_net_scale < 2.5f)
            {
                // The first frame after re-entering the ring restarts the count.
                if (is_fish_in_net_last)
                {
                    fish_net_timer += Time.deltaTime;
                    if (fish_net_timer > 1)
                    {
                        fish_success();
                    }
                }
                else
                {
                    fish_net_timer = 0;
                }
            }
            else
            {
                fish_net_timer = 0;
            }
        }
        else
        {
            fish_net_scale += Time.deltaTime;
            if (fish_net_scale > 6)
            {
                fish_net_scale = 6;
            }
            // The first frame after leaving the ring restarts the count.
            if (is_fish_in_net_last)
            {
                fish_net_timer = 0;
            }
            else
            {
                fish_net_timer += Time.deltaTime;
                if (fish_net_timer > 1)
                {
                    // Moves the float to the fish, so the line ends where the fish broke free.
                    bouy_trans.localPosition = fish_trans.localPosition;
                    fish_escape_start();
                }
            }
        }
        is_fish_in_net_last = is_fish_in_net;
    }

    private void refresh_display()
    {
        if (fish_state == Fish_State.Fish_Biten)
        {
            refresh_net();
        }
        draw_line();
    }

    /// <summary>
    /// The net colour fades as fish_net_timer rises: toward green inside and toward red outside. A
    /// timer of 0.4 gives (0.6, 1, 0.6) inside and (1, 0.6, 0.6) outside.
    /// </summary>
    private void refresh_net()
    {
        net_trans.localScale = Common.set_v3(fish_net_scale, fish_net_scale, 1);
        float deep = 1 - fish_net_timer;
        if (is_fish_in_net)
        {
            net_img.color = Common.set_color(deep, 1, deep, 1);
        }
        else
        {
            net_img.color = Common.set_color(1, deep, deep, 1);
        }
    }
    private void draw_line()
    {
        if(fish_state == Fish_State.Fish_Biten)
        {
            // The line ends at the fish's mouth when hooked, and otherwise at the float image. The
            // end is taken relative to this object, to pair with the rod head's local position as
            // the start.
            end_pos = fish_mouth_trans.position - this.transform.position;
        }
        else
        {
            end_pos = bouy_img_trans.position - this.transform.position;
        }
        set_beizei_control_point(rod_head_trans.localPosition, end_pos);
        Vector3 control_point_1 = control_point_1_trans.localPosition;
        Vector3 control_point_2 = control_point_2_trans.localPosition;
        // Only control point 2 is set by code. Control point 1 keeps whatever position it was
        // given in the scene.
        myBezier = new Bezier(rod_head_trans.localPosition, control_point_1, control_point_2, end_pos);

        // Step i samples t = i/100, from 0 to 0.99, so the last vertex falls just short of the end
        // point. Steps 0–59 go above water, step 60 closes the upper segment and opens the lower
        // one, and steps 61–99 fill the rest.
        for (int i = 0; i < 100; ++i)
        {
            Vector3 beizer_point = myBezier.GetPointAtTime((float)(i * 0.01));
            if (i < beizer_above_water_points)
            {
                above_water_line.SetPosition(i, myBezier.GetPointAtTime((float)(i * 0.01)));
            }
            else if (i == beizer_above_water_points)
            {
                above_water_line.SetPosition(i, myBezier.GetPointAtTime((float)(i * 0.01)));
                under_water_line.SetPosition(i - beizer_above_water_points, myBezier.GetPointAtTime((float)(i * 0.01)));
            }
            else
            {
                under_water_line.SetPosition(i - beizer_above_water_points, myBezier.GetPointAtTime((float)(i * 0.01)));
            }

        }
    }
    /// <summary>
    /// Control point 2 always has y = -40. Its x is 20 when the start is right of or level with the
    /// end, and -20 otherwise.
    /// </summary>
    private void set_beizei_control_point(Vector3 begin_pos, Vector3 end_pos)
    {
        if (begin_pos.x >= end_pos.x)
        {
            control_point_2_trans.localPosition = Common.set_v3(20, -40, 0);
        }
        else
        {
            control_point_2_trans.localPosition = Common.set_v3(-20, -40, 0);

        } 

    }

    /// <summary>
    /// Spawns the fish 100 to 149 units out on each axis with random signs and a random heading. It
    /// grows from nothing to half size, then switches to Fish_To_Bait and grows to full size over
    /// the same time. At deft 6, each phase lasts 0.25–0.5 s.
    /// </summary>
    private void set_new_fish()
    {
        fish_img.enabled = true;
        fish_state = Fish_State.Fish_Free;
        fish_trans.localPosition = Common.set_v3(Random.Range(100, 150) * Common.get_random_sign(), Random.Range(100, 150) * Common.get_random_sign(), 0);
        fish_trans.localEulerAngles = Common.set_v3(0, 0, Random.Range(0, 360));
        fish_trans.localScale = Common.set_v3(0, 0, 1);
        float scale_time = Random.Range(1.5f, 3) / fish_deft;

        fish_trans.DOScale(Common.set_v3(0.5f, 0.5f, 1), scale_time).OnComplete(() =>
        {
            fish_state = Fish_State.Fish_To_Bait;
            fish_trans.DOScale(Common.set_v3(1, 1, 1), scale_time);
        });
    }

    /// <summary>
    /// Swim speed is 15 and turn rate 20 per deft point, which is 90 and 120 at deft 6. Biting
    /// starts once the mouth is within 3 units of the float.
    /// </summary>
    private void update_fish_to_bait()
    {
        bool is_reached = fish_swim_to_pos_and_return_reached(bouy_trans, (float)fish_deft * 15, (float)fish_deft *20);
        if (is_reached)
        {
            fish_biting_start();
        }
    }

    /// <summary>
    /// Turns the fish toward the target and moves it forward along its local x axis. Returns true
    /// once the mouth is within 3 units of the target.
    /// </summary>
    private bool fish_swim_to_pos_and_return_reached(Transform target_trans, float fish_speed, float rotate_speed, bool is_escape = false)
    {
        float x_dis = target_trans.localPosition.x - fish_trans.localPosition.x;
        float y_dis = target_trans.localPosition.y - fish_trans.localPosition.y;
        float real_dis = Mathf.Sqrt(x_dis * x_dis + y_dis * y_dis);
        // Gives the heading to the target as 0–360 degrees via acos, taking the reflex angle when
        // y is not positive.
        float angle = y_dis > 0 ? Mathf.Acos(x_dis / real_dis) : -Mathf.Acos(x_dis / real_dis) + Mathf.PI * 2;
        angle = angle * 180f / Mathf.PI;
        float current_angle = fish_trans.localEulerAngles.z;
        float angle_speed = rotate_speed * Time.deltaTime;
        float turn_angle = Mathf.Abs(angle - current_angle);
        angle_speed = Mathf.Min(angle_speed, turn_angle);
        // Past 180 degrees the turn reverses to go the shorter way. With a target at 350 and a
        // heading of 10, the fish turns negatively through 0.
        if (turn_angle > 180)
        {
            angle_speed *= -1;
        }
        fish_trans.Rotate(Common.set_v3(0, 0, Mathf.Sign(angle - current_angle) * angle_speed));
        // Unless escaping, a heading error over fish_deft degrees cuts speed by up to three times.
        // At deft 6, a 12-degree error halves the speed.
        if (turn_angle > fish_deft && !is_escape)
        {
            float turn_speed_rate = Mathf.Min(turn_angle / fish_deft, 3);
            fish_speed /= turn_speed_rate;
        }

        float turn_speed = fish_speed * Time.deltaTime;
        float mouth_dis = get_mouth_distance(target_trans);
        // The forward step is capped at the remaining mouth distance.
        turn_speed = Mathf.Min(turn_speed, mouth_dis);
        fish_trans.Translate(Common.set_v3(turn_speed, 0, 0));
        if (mouth_dis <= 3)
        {
            return true;
        }
        return false;

    }

    private void fish_biting_start()
    {
        fish_state = Fish_State.Fish_Biting;
        // The nibble count is 8 minus the rounded fourth root of a value from 1 to 2499, giving 1
        // to 7, and low counts are most likely. Values from 1786 up round to 7, which gives a
        // single nibble about 29% of the time.
        fish_check_save_times = 8 - Mathf.RoundToInt(Mathf.Sqrt(Mathf.Sqrt(Random.Range(1, 2500))));
        // Stops the grow tween so it does not run alongside the nibble shakes.
        fish_trans.DOKill();
        fish_biting();
    }

    /// <summary>
    /// One nibble: the fish shakes, and with even odds the float either punches its position or
    /// punch-shrinks its scale for 1.5–2.5 s. That tween's completion chains into fish_check_save.
    /// </summary>
    private void fish_biting()
    {
        fish_check_save_times--;
        fish_trans.DOShakeRotation(1.5f, 3, 5);
        fish_trans.DOShakePosition(1.5f, 2, 5);
        if (Random.Range(0, 2) == 0)
        {
            bouy_subobj_trans.DOPunchPosition(Common.set_v3(1, 1, 0), Random.Range(1.5f, 2.5f), Random.Range(5, 9)).OnComplete(() =>
            {
                fish_check_save();
            });
        }
        else
        {
            bouy_subobj_trans.DOPunchScale(Common.set_v3(-0.1f, -0.1f, 0), Random.Range(1.5f, 2.5f), 2).OnComplete(() =>
            {

                fish_check_save();
            });
        }
    }

    private void fish_check_save()
    {
        // Ends the chain once the fish has left the biting state, for example after an escape.
        if (fish_state != Fish_State.Fish_Biting)
        {
            return;
        }
        if (fish_check_save_times > 0)
        {

            fish_biting();
        }
        else
        {
            // To swallow, the float shrinks to 0.6 over half the swallow time and then fades out
            // over the other half, and only then is the fish hooked. At deft 6 this takes 0.2–0.6
            // s in all.
            float swallow_time = Random.Range(1.2f, 3.6f) / fish_deft;
            fish_trans.DOShakeRotation(swallow_time, 3, 5);
            fish_trans.DOShakePosition(swallow_time, 2, 5);
            bouy_subobj_trans.DOScale(Common.set_v3(0.6f, 0.6f, 1), swallow_time / 2).OnComplete(() =>
            {
                // Checked again because the fish can escape while the float is shrinking.
                if (fish_state != Fish_State.Fish_Biting)
                {
                    return;
                }
                bouy_img.DOColor(Common.set_color(1, 1, 1, 0), swallow_time / 2).OnComplete(() =>
                {
                    fishing_start();
                });
            });
        }
    }

    /// <summary>
    /// While nibbling, the fish escapes once its mouth is 5 or more units from the float, which rod
    /// drag on the float can cause.
    /// </summary>
    private void update_fish_biting()
    {
        float mouth_to_bait_dis = get_mouth_to_bait_distance();
        if (mouth_to_bait_dis >= 5)
        {
            fish_escape_start();
            return;
        }
    }

    /// <summary>
    /// Hooks the fish. The net appears at scale 5, a 200-unit radius, in pale green. The fish
    /// starts its pulsing scale loop and heads for a random target. Both in-net flags start true
    /// and the timer starts at zero, so the first frame counts as inside.
    /// </summary>
    private void fishing_start()
    {
        fish_state = Fish_State.Fish_Biten;
        net_img.enabled = true;
        fish_net_scale = 5;
        net_trans.localScale = Common.set_v3(fish_net_scale, fish_net_scale, 1);
        net_img.color = Common.set_color(0.5f, 1, 0.5f, 1);
        fish_zoom_out();
        reset_escape_target();
        fish_struggle_once_timer = 0.5f;
        is_fish_in_net = true;
        is_fish_in_net_last = true;		
        fish_net_timer = 0;
    }

    /// <summary>
    /// The hooked fish swims at 20 and turns at 40 per energy point. It picks a new target on
    /// arrival and every 0.5 s. Energy drains 0.2 per second plus 0.3 per half second, about 0.8
    /// per second in total, so from 11 it reaches the floor of 1 in about 12.5 s.
    /// </summary>
    private void update_fish_struggle()
    {
        bool is_reached = fish_swim_to_pos_and_return_reached(escape_target_trans, (float)20 * fish_energy, (float)40 * fish_energy, true);
        if (is_reached)
        {
            reset_escape_target();
        }
        fish_energy -= Time.deltaTime / 5;
        fish_struggle_once_timer -= Time.deltaTime;
        if (fish_struggle_once_timer <= 0)
        {
            fish_struggle_once_timer = 0.5f;
            fish_energy -= 0.3f;
            reset_escape_target();
        }
        if (fish_energy <= 1)
        {
            fish_energy = 1;
            rest_timer += Time.deltaTime;
            // After more than 3 s at the floor, energy jumps to 5, and rest_timer is cleared on
            // the next frame.
            if (rest_timer > 3)
            {
                fish_energy = 5;
            }
        }
        else
        {
            rest_timer = 0;
        }
    }
    /// <summary>
    /// fish_zoom_in and fish_zoom_out call each other in an endless loop, alternating between
    /// 0.9–1.1 and 0.7–0.8 scale. Each leg takes 4–8 s divided by fish_deft, and the loop lasts
    /// until DOKill on fish_trans.
    /// </summary>
    private void fish_zoom_in()
    {
        float scale = Random.Range(0.9f, 1.1f);
        float time = Random.Range(4f, 8f) / fish_deft;
        fish_trans.DOScale(Common.set_v3(scale, scale, 1), time).OnComplete(() =>
        {
            fish_zoom_out();
        });
    }
    private void fish_zoom_out()
    {
        float scale = Random.Range(0.7f, 0.8f);
        float time = Random.Range(4f, 8f) / fish_deft;
        fish_trans.DOScale(Common.set_v3(scale, scale, 1), time).OnComplete(() =>
        {
            fish_zoom_in();
        });
    }


    private float get_mouth_to_bait_distance()
    {
        return get_mouth_distance(bouy_trans);
    }


    /// <summary>
    /// Restores the float by cancelling its fade, bringing it back to opaque in 0.3 s and then back
    /// to full size. The fish flees while shrinking to nothing in 0.5–1 s, and the round then
    /// fails.
    /// </summary>
    private void fish_escape_start()
    {
        bouy_img.DOKill();
        bouy_img.DOColor(Common.set_color(1, 1, 1, 1), 0.3f).OnComplete(() =>
        {
            bouy_subobj_trans.DOScale(Common.set_v3(1, 1, 1), 0.3f);
        });

        fish_state = Fish_State.Fish_Escaping;
        reset_escape_target();
        // Cancels the zoom and nibble tweens before the shrink tween starts.
        fish_trans.DOKill();
        fish_trans.DOScale(Common.set_v3(0, 0, 1), Random.Range(0.5f, 1)).OnComplete(() =>
        {
            fish_disappear();
        });
    }

    private void update_fish_escape()
    {
        // Escape uses 40 speed and 30 turn per deft point, with no slowdown for turning.
        bool is_reached = fish_swim_to_pos_and_return_reached(escape_target_trans, (float)fish_deft * 40, (float)fish_deft * 30, true);
        if (is_reached)
        {
            reset_escape_target();
        }
    }
    /// <summary>
    /// Draws points in a square of -200 to 199 on each axis until one lies at least 100 units from
    /// the fish's mouth.
    /// </summary>
    private void reset_escape_target()
    {
        do
        {
            escape_target_trans.localPosition = Common.set_v3(Random.Range(-200, 200), Random.Range(-200, 200), 0);
        } while (get_mouth_distance(escape_target_trans) < 100);
    }

    private void fish_disappear()
    {
        fish_state = Fish_State.Fish_Escaped;
        fish_trans.DOKill();
        fish_failure();
    }

    /// <summary>
    /// Beyond 100 units, the float is pulled toward the rod head at (distance − 50) per second,
    /// capped at 150. At 180 units away the pull is 130 per second.
    /// </summary>
    private void drag_bouy()
    {
        float dis = get_two_points_distance(rod_head_trans.position, bouy_trans.position);
        if (dis > 100)
        {
            float distance = Mathf.Min(dis - 50, 150);
            float translate_dis = distance * Time.deltaTime;
            float x_dis = rod_head_trans.localPosition.x - bouy_trans.localPosition.x;
            float y_dis = rod_head_trans.localPosition.y - bouy_trans.localPosition.y;
            bouy_trans.Translate(Common.set_v3(x_dis / dis * translate_dis, y_dis / dis * translate_dis, 0));
        }

    }
    /// <summary>
    /// Beyond 50 units, the rod turns the fish's heading toward the rod head at distance × heading
    /// error ÷ fish_deft ÷ 2 degrees per second, capped at the error itself. At 100 units, 30
    /// degrees off and deft 6, this is 250 degrees per second.
    /// </summary>
    private void drag_fish()
    {

        float dis = get_two_points_distance(rod_head_trans.position, fish_trans.position);
        if (dis > 50)
        {
            float x_dis = rod_head_trans.localPosition.x - fish_trans.localPosition.x;
            float y_dis = rod_head_trans.localPosition.y - fish_trans.localPosition.y;
            float angle = y_dis > 0 ? Mathf.Acos(x_dis / dis) : -Mathf.Acos(x_dis / dis) + Mathf.PI * 2;
            angle = angle * 180f / Mathf.PI;
            float current_angle = fish_trans.localEulerAngles.z;

            float turn_angle = Mathf.Abs(angle - current_angle);

            float drag_rate = dis * turn_angle / fish_deft / 2;

            float angle_speed = drag_rate * Time.deltaTime;
            angle_speed = Mathf.Min(angle_speed, turn_angle);
            // As in swimming, errors over 180 degrees turn the shorter way.
            if (turn_angle > 180)
            {
                angle_speed *= -1;
            }
            fish_trans.Rotate(Common.set_v3(0, 0, Mathf.Sign(angle - current_angle) * angle_speed));

        }

    }
    /// <summary>
    /// fish_failure and fish_success both stop play and then notify fish_manager.
    /// </summary>
    private void fish_failure()
    {

        is_gaming = false;

        fish_manager.get_fish_fail();
    }

    private void fish_success()
    {

        is_gaming = false;

        fish_manager.get_fish_succ();
    }
    /// <summary>
    /// Planar distance that ignores z.
    /// </summary>
    private float get_mouth_distance(Transform target_trans)
    {
        return get_two_points_distance(target_trans.position, fish_mouth_trans.position);
    }

    private float get_two_points_distance(Vector3 target_vector, Vector3 origin_vector)
    {
        float x_dis = target_vector.x - origin_vector.x;
        float y_dis = target_vector.y - origin_vector.y;
        return Mathf.Sqrt(x_dis * x_dis + y_dis * y_dis);
    }

    /// <summary>
    /// The net is a circle around the origin of the fish's parent space. The fish is inside when
    /// its local position is closer than 40 × scale, for example 200 at scale 5.
    /// </summary>
    private void check_is_fish_in_net()
    {
        float x = fish_trans.localPosition.x;
        float y = fish_trans.localPosition.y;
        is_fish_in_net = Mathf.Sqrt(x * x + y * y) < fish_net_scale * 40;
    }

    /// <summary>
    /// Returns the 0–360 degree angle of the vector from origin_vector to target_vector.
    /// </summary>
    private float get_two_points_angle(Vector3 target_vector, Vector3 origin_vector)
    {
        float x_dis = target_vector.x - origin_vector.x;
        float y_dis = target_vector.y - origin_vector.y;
        float dis = Mathf.Sqrt(x_dis * x_dis + y_dis * y_dis);
        return get_angle_with_side_length(x_dis, y_dis, dis);
    }

    private float get_angle_with_side_length(float x_dis, float y_dis, float dis)
    {
        float angle = y_dis > 0 ? Mathf.Acos(x_dis / dis) : -Mathf.Acos(x_dis / dis) + Mathf.PI * 2;
        angle = angle * 180 / Mathf.PI;
        return angle;
    }


}
