/*
 * Controls the player character from ETCInput. While the static Hp is above zero, a coroutine runs
 * once per frame: it updates the health slider, starts jumps, ends finished attack or jump
 * animations and moves the character. Movement rotates the joystick input by obj's yaw through a
 * helper target transform and steps toward it. Atk advances a four-step combo through the Animator
 * key integer, and Atk1 to Atk4 open a short hit window on the sphere collider. When Hp reaches
 * zero, the loop sets key to -1 and dis to true, and Res restarts it with full health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.AI;

public class PlayerControl : MonoBehaviour {
    public static PlayerControl ins;
    public static int maxHp=1000;
    static int hp;
    public static int Hp {
        get { return hp; }
        // Values above maxHp are clamped, so healing cannot overfill. Values below zero are stored
        // as given, and any value of zero or less ends the _Player loop.
        set {
            if (value > maxHp) {
                hp = maxHp;
                return;
            } 
            hp = value;
        }
    }
    public Slider hpSlider;
    public bool dis;
    public Animator ani;
    public GameObject yao;
    public Transform obj;
    public Transform target;
    void Awake() {
        ins = this;
        ani = GetComponent<Animator>();
        Hp = maxHp;
    }
    public void Start() {
        StartCoroutine(_Player());
    }
    // Update is called once per frame   
    void Update() {
        
    }
    bool isRun;
    bool canMove = true;
    IEnumerator _Player() {
        Hp = maxHp;
        while (Hp>0) {
            // Waiting zero seconds resumes on the next frame, so each loop pass is one frame.
            yield return new WaitForSeconds(0);
            hpSlider.value = hp * 1f / maxHp;
            if (ETCInput.GetButtonDown("JumpBtn")) {
                canMove = false;
                ani.SetInteger("key", 3);
            }
            CD();
            Move();
        }
        ani.SetInteger("key", -1);
        Debug.Log(111);
        dis = true;
    }

    private void CD() {
        
        AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);
        // The 1.05 threshold lets the clip run slightly past its end before key returns to 0 and
        // canMove is restored, which releases the lock set by a jump or attack.
        if (info.normalizedTime >= 1.05f) {
            if (info.IsName("Atk1") || info.IsName("Atk2") || info.IsName("Atk3")||info.IsName("Atk4")||info.IsName("Jump")) {
                ani.SetInteger("key", 0);
                canMove = true;
            }
            
        }
    }

    void Move() {
        float v = ETCInput.GetAxis("Vertical");
        float h = ETCInput.GetAxis("Horizontal");
        if (!canMove) return;
        // The target sits one input step from the player, e.g. h 1 and v 0 puts it one unit along
        // +x. It is then swung around the player by obj's yaw, so input is read relative to that
        // view.
        target.position = new Vector3(transform.position.x + h, transform.position.y, transform.position.z + v);
        target.rotation = Quaternion.identity;

        //// 围绕物体转动
        target.RotateAround(this.transform.position, Vector3.up, obj.localEulerAngles.y);
        if (v != 0 || h != 0) {
            
            if (v < 0) {
                yao.GetComponent<ETCJoystick>().axisY.speed = -15;
            } else {
                yao.GetComponent<ETCJoystick>().axisY.speed = 15;
            }
            if (h < 0) {
                yao.GetComponent<ETCJoystick>().axisX.speed = -15;
            } else {
                yao.GetComponent<ETCJoystick>().axisX.speed = 15;
            }
            if (isRun) {
                transform.GetComponent<NavMeshAgent>().speed = 10;
            }
            // Past 0.9 on either axis, key 2 plays with a 0.2 step; otherwise key 1 plays with a
            // 0.1 step, so h 0.5 and v 0.3 give key 1.
            if (Mathf.Abs(v) > 0.9f || Mathf.Abs(h) > 0.9f) {
                ani.SetInteger("key", 2);
                transform.Translate(Vector3.forward * 0.2f);

            } else {
                ani.SetInteger("key", 1);
                transform.Translate(Vector3.forward * 0.1f);
            }
            transform.LookAt(target);
        } else {
            ani.SetInteger("key", 0);
            transform.LookAt(target);
        }
    }
    public void Res() {
        dis = false;
        // hp is set through the field, skipping the setter; maxHp already fits the clamp.
        hp = maxHp;
        StartCoroutine(_Player());
    }
    public void Atk() {
        canMove = false;   
        AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);
        // A press outside any attack state starts the combo at key 5. Within an attack state, a
        // press after 70% of the clip advances 5, 6, 7, 8 and wraps back to 5, and earlier presses
        // are ignored.
        if (!info.IsName("Atk1") && !info.IsName("Atk2") && !info.IsName("Atk3")&& !info.IsName("Atk4")) {
            canMove = false;
            ani.SetInteger("key", 5);

        } else {
            if (info.IsName("Atk1") || info.IsName("Atk2") || info.IsName("Atk3")||info.IsName("Atk4")) {
                if (info.normalizedTime > 0.7f) {
                    canMove = false;
                    switch (ani.GetInteger("key")) {
                        case 5:
                            ani.SetInteger("key", 6);
                            break;
                        case 6:
                            ani.SetInteger("key", 7);
                            break;
                        case 7:
                            ani.SetInteger("key", 8);
                            break;
                        case 8:
                            ani.SetInteger("key", 5);
                            break;
                    }
                    canMove = false;
                }
            }
        }
    }
    public void Atk1() {
        GetComponent<SphereCollider>().enabled = true;
        // The collider stays enabled for 0.1 seconds before _CD disables it again.
        Invoke("_CD", 0.1f);
    }
    public void Atk2() {
        GetComponent<SphereCollider>().enabled = true;
        Invoke("_CD", 0.1f);
    }
    public void Atk3() {
        GetComponent<SphereCollider>().enabled = true;
        Invoke("_CD", 0.1f);
    }
    public void Atk4() {
        GetComponent<SphereCollider>().enabled = true;
        Invoke("_CD", 0.1f);
    }
    void _CD() {
        GetComponent<SphereCollider>().enabled = false;
    }
    public void Run() {
        // Each activation uses one unit of the Buy6 count in PlayerPrefs and does nothing when
        // that count is zero or below.
        if (PlayerPrefs.GetInt("Buy6") > 0) {
            SoundControl.ins.PlayingSound(0, Camera.main.transform);
            PlayerPrefs.SetInt("Buy6", PlayerPrefs.GetInt("Buy6") - 1);
            isRun = true;
            gameControl.insace.jiasu.SetActive(true);
            StartCoroutine("CloseRun");
        }
    }
    IEnumerator CloseRun() {
        // After three seconds, this clears the run flag, hides jiasu and resets the agent speed
        // that Move raises to 10.
        yield return new WaitForSeconds(3);
        isRun = false;
        gameControl.insace.jiasu.SetActive(false);
        transform.GetComponent<NavMeshAgent>().speed =3.5f;
    }
    private void OnTriggerEnter(Collider collider) {
        AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);
        if (info.IsName("Atk1") || info.IsName("Atk2") || info.IsName("Atk3")||info.IsName("Atk4")) {
          
        }
    }
    private void OnTriggerExit(Collider collider) {
       
    }
}
