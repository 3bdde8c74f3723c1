using UnityEngine;

/// <summary>
/// Scene-wide state the player scripts share: the Crazyrun boost flag, set by a pick-up, and the
/// jiasu speed-up effect.
/// </summary>
public class gameControl : MonoBehaviour {
    public static gameControl insace;
    public bool Crazyrun;
    public GameObject jiasu;
    void Awake() {
        insace = this;
    }
}
