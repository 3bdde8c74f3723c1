// Does Unity's part: builds the scene, then plays frames from lines "N h v word…".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// One scene serves the whole input: each line with text is played and its status line printed, and
// blank or whitespace-only lines are skipped without playing a frame.
Scene scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null) {
    if (line.Trim() != "") Console.WriteLine(scene.Play(line));
}

public class Scene {
    static readonly Dictionary<int, string> States = new Dictionary<int, string> {
        { 0, "Idle" }, { 1, "Walk" }, { 2, "Run" }, { 3, "Jump" }, { 5, "Atk1" }, { 6, "Atk2" }, { 7, "Atk3" }, { 8, "Atk4" }, { -1, "Die" }
    };
    public GameObject player;
    public Move walker;
    ETCJoystick stick;

    /// <summary>
    /// Engine.Reset must run first. Components, coroutines, PlayerPrefs and pressed buttons are all
    /// static, and ETCInput.GetAxis reads the first joystick in the component list, so a joystick
    /// left over from an earlier scene would win.
    /// </summary>
    public Scene() {
        Engine.Reset();
        GameObject cam = new GameObject();
        Camera.main = cam.AddComponent<Camera>();
        stick = new GameObject().AddComponent<ETCJoystick>();
        // AddComponent calls Awake at once, so gameControl.insace is set here, before any frame
        // runs.
        gameControl game = new GameObject().AddComponent<gameControl>();
        game.jiasu = new GameObject();
        game.jiasu.SetActive(false);
        new GameObject().AddComponent<SoundControl>().clips = new[] { new AudioClip { name = "blank" } };
        player = new GameObject();
        // Key 4 has no entry in States, so setting it leaves the animator in its current state.
        player.AddComponent<Animator>().states = States;
        player.AddComponent<SphereCollider>().enabled = false;
        player.AddComponent<NavMeshAgent>();
        PlayerControl control = player.AddComponent<PlayerControl>();
        control.hpSlider = new GameObject().AddComponent<Slider>();
        control.yao = stick.gameObject;
        control.obj = cam.transform;
        control.target = new GameObject().transform;
        // The second character has its own animator, and its Move script is handed the same
        // joystick object as the player.
        GameObject second = new GameObject();
        second.AddComponent<Animator>().states = States;
        walker = second.AddComponent<Move>();
        walker.yao = stick.gameObject;
    }

    public string Play(string line) {
        // For example, "10 0 0.5 JumpBtn" sets the stick to h 0 and v 0.5, queues JumpBtn for the
        // next frame, then plays 10 frames. The stick values stay set for later lines.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        stick.axisX.value = float.Parse(words[1]);
        stick.axisY.value = float.Parse(words[2]);
        foreach (string word in words.Skip(3)) {
            if (word == "JumpBtn") {
                ETCInput.PressButton(word);
            } else if (word == "Crazyrun") {
                gameControl.insace.Crazyrun = true;
            } else if (word.StartsWith("Hp=")) {
                PlayerControl.Hp = int.Parse(word.Substring(3));
            } else {
                // Any other word is called at once, between frames, as a method on both
                // characters' scripts. A word that names no parameterless method does nothing.
                player.SendMessage(word);
                walker.gameObject.SendMessage(word);
            }
        }
        // A count of zero or less plays no frame but still applies the inputs above.
        for (int i = int.Parse(words[0]); i > 0; i--) Engine.Frame();
        PlayerControl control = PlayerControl.ins;
        return $"{Time.time:F2} player {player.transform.position} key {control.ani.GetInteger("key")} hp {control.hpSlider.value:F2}"
            + $" hit {player.GetComponent<SphereCollider>().enabled} speed {player.GetComponent<NavMeshAgent>().speed}"
            + $" jiasu {gameControl.insace.jiasu.activeSelf} dis {control.dis}; move {walker.transform.position} Wake {walker.GetComponent<Animator>().GetInteger("Wake")}";
    }
}
