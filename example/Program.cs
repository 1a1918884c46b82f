// Stand-in for the Unity player: starts in MenuScene, runs frames and turns typed commands into input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// With --android, PlayerControllerScript reads Input.acceleration.x as steering, so the tilt
// command takes effect only in that mode.
if (args.Contains("--android")) {
    Application.platform = RuntimePlatform.Android;
}
Scenes.Register();
// LoadScene only marks the scene as pending, so the first Step builds it at its end and the second
// runs its scripts' Start and Update.
SceneManager.LoadScene("MenuScene");
Run(2);

for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;) {
    var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try {
        switch (word.FirstOrDefault()) {
            case null:
                break;
            case "wait":
                Run(word.Length > 1 ? int.Parse(word[1]) : 1);
                break;
            case "press":
                // Step clears Input.down at the end of the frame, so GetKeyDown sees the key in
                // exactly one frame.
                Input.down.Add(Enum.Parse<KeyCode>(word[1]));
                Run(1);
                break;
            case "hold":
                var key = Enum.Parse<KeyCode>(word[1]);
                Input.held.Add(key);
                Run(int.Parse(word[2]));
                Input.held.Remove(key);
                break;
            case "tilt":
                // Invariant culture makes 0.5 parse the same in any locale, and the value stays
                // until the next tilt.
                Input.acceleration = new Vector3(float.Parse(word[1], CultureInfo.InvariantCulture), 0, 0);
                break;
            case "click":
                if (Scenes.Click(word[1])) {
                    Run(1);
                } else {
                    Console.WriteLine("no button " + word[1]);
                }
                break;
            case "show":
                Show();
                break;
            default:
                throw new FormatException();
        }
    } catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
        Console.WriteLine("commands: wait [N], press KEY, hold KEY N, tilt X, click NAME, show");
    }
}

static void Run(int frames) {
    for (int i = 0; i < frames && !Application.hasQuit; i++) {
        Engine.Step();
    }
}

static void Show() {
    Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
    foreach (var text in Object.FindObjectsOfType<Text>().Where(Scenes.Shown)) {
        Console.WriteLine(text.gameObject.name + ": " + text.text);
    }
    foreach (var image in Object.FindObjectsOfType<Image>().Where(Scenes.Shown)) {
        Console.WriteLine(image.gameObject.name + (image.sprite != null ? " [" + image.sprite.name + "]" : ""));
    }
    foreach (var canvas in Object.FindObjectsOfType<Canvas>().Where(Scenes.Shown)) {
        Console.WriteLine(canvas.gameObject.name);
    }
    // Colliders are listed whether shown or not, and ordering by tag != "Player" puts the player
    // first, since false sorts before true.
    foreach (var collider in Object.FindObjectsOfType<Collider>().OrderBy(c => c.tag != "Player")) {
        Console.WriteLine(collider.gameObject.name + " " + collider.transform.position);
    }
}
