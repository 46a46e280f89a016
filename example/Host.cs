using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>Plays the host's part: project settings, the frame loop, typed input and a text dump of the screen.</summary>
    public class Host
    {
        public const float FrameTime = 1f / 60f;
        private readonly TextWriter output;
        private readonly List<string> pressed = new List<string>();

        public Host(TextWriter output)
        {
            this.output = output;
        }

        public void Start(string scene)
        {
            PlayerLoop.Reset();
            InputFeed.Reset();
            AudioSource.TakePlayed();
            ProjectSettings.Apply();
            PlayerLoop.SceneBuilder = Scenes.Build;
            SceneManager.LoadScene(scene);
            Frame();
        }

        public void Frame()
        {
            PlayerLoop.Frame(FrameTime);
            foreach (string name in pressed)
            {
                InputFeed.SetControl(name, false);
            }
            pressed.Clear();
        }

        public void Run(string line)
        {
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string[] args = words.Skip(1).ToArray();
            switch (words[0])
            {
                case "frames":
                    int n = int.Parse(args[0]);
                    for (int i = 0; i < n; i++) Frame();
                    break;
                case "hold":
                case "release":
                    foreach (string name in args)
                    {
                        if (!InputFeed.SetControl(name, words[0] == "hold")) output.WriteLine("no control " + name);
                    }
                    break;
                case "press":
                    if (!InputFeed.SetControl(args[0], true))
                    {
                        output.WriteLine("no control " + args[0]);
                        break;
                    }
                    pressed.Add(args[0]);
                    Frame();
                    Frame();
                    break;
                case "mouse":
                    InputFeed.SetMousePosition(new Vector2(Number(args[0]), Number(args[1])));
                    break;
                case "stick":
                    InputFeed.SetStick(args[0], new Vector2(Number(args[1]), Number(args[2])));
                    break;
                case "click":
                    Click(args[0]);
                    break;
                case "choose":
                    With<TMP_Dropdown>(args[0], d => d.value = int.Parse(args[1]));
                    break;
                case "slide":
                    With<Slider>(args[0], s => s.value = Number(args[1]));
                    break;
                case "seed":
                    UnityEngine.Random.InitState(int.Parse(args[0]));
                    break;
                case "screen":
                    output.Write(ScreenText());
                    break;
                default:
                    output.WriteLine("unknown command " + words[0]);
                    break;
            }
        }

        private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        private static string N(float v) => v.ToString("0.00", CultureInfo.InvariantCulture);

        private void With<T>(string name, Action<T> action) where T : Component
        {
            T c = GameObject.Find(name)?.GetComponent<T>();
            if (c == null)
            {
                output.WriteLine("no active " + name);
                return;
            }
            action(c);
        }

        private void Click(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                output.WriteLine("no active " + name);
                return;
            }
            try
            {
                PointerEventData data = new PointerEventData(EventSystem.current);
                foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
                foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
                Button button = go.GetComponent<Button>();
                if (button != null && button.interactable) button.onClick.Invoke();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"click {name}: {ex}");
            }
        }

        public string ScreenText()
        {
            StringWriter w = new StringWriter(CultureInfo.InvariantCulture);
            w.WriteLine($"scene {SceneManager.GetActiveScene().name} t={N(Time.time)}");
            Vector3 view = Camera.main == null ? Vector3.zero : Camera.main.transform.position;
            Vector2 pointer = Mouse.current.position.ReadValue();
            w.WriteLine($"camera at {N(view.x)},{N(view.y)}");
            w.WriteLine($"pointer {pointer.x.ToString("0", CultureInfo.InvariantCulture)},{pointer.y.ToString("0", CultureInfo.InvariantCulture)}");
            GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
            if (selected != null) w.WriteLine("selected " + selected.name);
            if (Application.LastOpenedURL != null) w.WriteLine("opened " + Application.LastOpenedURL);
            Application.LastOpenedURL = null;
            foreach (GameObject g in PlayerLoop.AllGameObjects().Where(g => g.activeInHierarchy))
            {
                foreach (Component c in g.GetComponents<Component>())
                {
                    switch (c)
                    {
                        case TextMeshProUGUI t when t.enabled:
                            w.WriteLine($"text {g.name}: {t.text?.Replace("\n", "\\n")}");
                            break;
                        case Image i when i.enabled:
                            w.WriteLine($"image {g.name}: {(i.sprite == null ? "none" : i.sprite.name)} fill {N(i.fillAmount)}");
                            break;
                        case Button b:
                            w.WriteLine($"button {g.name}{(b.interactable ? "" : " (not interactable)")}");
                            break;
                        case Slider s:
                            w.WriteLine($"slider {g.name}: {s.value.ToString("0.##", CultureInfo.InvariantCulture)}");
                            break;
                        case TMP_Dropdown d:
                            w.WriteLine($"dropdown {g.name}: {d.value} {(d.value >= 0 && d.value < d.options.Count ? d.options[d.value].text : "")}");
                            break;
                        case SpriteRenderer r when r.enabled:
                            Vector3 p = g.transform.position;
                            Animator a = g.GetComponent<Animator>();
                            Vector2 offset = r.material.mainTextureOffset;
                            w.WriteLine($"sprite {g.name} at {N(p.x)},{N(p.y)}"
                                + (a == null ? "" : $" animator {(a.runtimeAnimatorController == null ? "none" : a.runtimeAnimatorController.name)} speed {N(a.speed)}")
                                + (offset == Vector2.zero ? "" : $" offset {N(offset.x)},{N(offset.y)}"));
                            break;
                    }
                }
            }
            List<string> sounds = AudioSource.TakePlayed();
            if (sounds.Count > 0) w.WriteLine("sounds: " + string.Join(", ", sounds));
            return w.ToString();
        }
    }
}
