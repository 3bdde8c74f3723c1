/*
 * Drives a character from the ETCInput virtual joystick axes each frame. It turns the character to
 * face the input direction, then steps it forward by an amount chosen from the run flag and the
 * shared gameControl Crazyrun flag. It sets the Animator's Wake integer to 0 when idle, 1 when
 * moving and 2 during Crazyrun. KuaiZou and KuaiZouUp set and clear the run flag, and a
 * five-second coroutine ends each Crazyrun by clearing the shared flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Move : MonoBehaviour {
    private Animator ani;
    public GameObject yao;
    private bool isRun;
    private bool isWake;
    private bool isCrazyrun;
    // Start is called before the first frame update
    void Start() {
        ani = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update() {
        PlayerMove();

    }
    private bool canMove=true;
    private void PlayerMove() {
        float v = ETCInput.GetAxis("Vertical");
        float h = ETCInput.GetAxis("Horizontal");
        // Facing is updated before the canMove check, so the character still turns toward the
        // input while movement is blocked.
        transform.LookAt(new Vector3(transform.position.x + h, transform.position.y, transform.position.z + v));
        if (!canMove) return;
        // Steps are applied per frame; with isRun false and Crazyrun on, one frame moves 0.1 plus
        // 0.3, which is 0.4 units.
        if (v != 0 || h != 0) {
            if (isRun) {
                transform.Translate(Vector3.forward * 0.2f);
            } else if (!isRun) {
                transform.Translate(Vector3.forward * 0.1f);
            }
            if (gameControl.insace.Crazyrun) {
                ani.SetInteger("Wake", 2);
                transform.Translate(Vector3.forward * 0.3f);
                // isCrazyrun stops a second timer from starting while one is already counting
                // down.
                if (!isCrazyrun) {
                    isCrazyrun = true;
                    StartCoroutine("CrazyrunIE");
                }
            } else {
                ani.SetInteger("Wake", 1);
            }
           
                // The joystick speed sign follows the input sign, and a zero axis counts as
                // positive.
                if (v < 0) {
                    yao.GetComponent<ETCJoystick>().axisY.speed = -5;
                } else {
                    yao.GetComponent<ETCJoystick>().axisY.speed = 5;
                }
                if (h < 0) {
                    yao.GetComponent<ETCJoystick>().axisX.speed = -5;
                } else {
                    yao.GetComponent<ETCJoystick>().axisX.speed = 5;
                }
          
        } else {
            ani.SetInteger("Wake", 0);
         
        }
    }
    public void KuaiZou() {
        isRun = true;
    }
    public void KuaiZouUp() {
        isRun = false;
    }
    public void Run() {
        isWake = true;
    }
    private void CD() {
        
        AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);
        if (info.normalizedTime >= 0.95f) {
            if (info.IsName("Atk1") || info.IsName("Atk2") || info.IsName("Atk3") || info.IsName("Jump")) {
                ani.SetInteger("key", 0);
                canMove = true;
            }

        }
    }
    IEnumerator CrazyrunIE() {
        yield return new WaitForSeconds(5);
        ani.SetInteger("Wake", 1);
        this.transform.Translate(Vector3.forward * 0.1f);
        gameControl.insace.Crazyrun = false;
        isCrazyrun = false;
    }
}
