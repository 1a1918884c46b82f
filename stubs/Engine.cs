// Stand-in for the Unity player loop, not Unity: the start (example/) and the tests call Step to run one
// frame of 1/60 s: Start, Update, coroutines, animation events, physics, destruction, then a scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

    public static class Engine {
        internal static List<GameObject> live = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        internal static List<GameObject> Active() => live.Where(g => g.activeInHierarchy).ToList();

        // A template the scene holds (a prefab): not live, so neither updated nor found.
        public static GameObject Prefab(GameObject template) {
            live.Remove(template);
            template.transform.children.ForEach(child => Prefab(child.gameObject));
            return template;
        }

        public static void Step() {
            // Each frame lasts a fixed 1/60 s scaled by timeScale, whereas Unity measures each
            // frame's real duration.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;

            for (var waiting = Scripts(false); waiting.Count > 0; waiting = Scripts(false)) {
                foreach (var script in waiting.Where(Runs)) {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (var script in Scripts(true).Where(Runs)) {
                Call(script, "Update");
            }
            foreach (var routine in routines.ToList()) {
                routine.wait -= Time.deltaTime;
                // A coroutine ends here only when its owner is destroyed, while Unity also stops
                // it when the owner's object is deactivated.
                if (routine.owner.destroyed) {
                    routines.Remove(routine);
                } else if (routine.wait <= 0) {
                    Resume(routine);
                }
            }
            Animate();
            // Physics and its trigger messages run after Update here, while in Unity they come
            // before Update within a frame, and they run once a frame rather than on a fixed
            // timestep.
            if (Time.deltaTime > 0) {
                Physics();
            }

            foreach (var obj in doomed) {
                if (obj is GameObject gameObject) {
                    Kill(gameObject);
                } else if (obj is Component component) {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
            doomed.Clear();
            Input.down.Clear();

            if (SceneManager.pending != null) {
                live.ToList().ForEach(Kill);
                routines.Clear();
                touching.Clear();
                SceneManager.active = SceneManager.pending;
                SceneManager.pending = null;
                SceneManager.scenes[SceneManager.active]();
            }
        }

        static List<MonoBehaviour> Scripts(bool started) => Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.enabled && s.started == started).ToList();
        static bool Runs(MonoBehaviour script) => !script.destroyed && script.enabled && script.gameObject.activeInHierarchy;

        // Calls a script's method by name, public or private, as Unity does; an exception is printed and the frame goes on.
        static void Call(MonoBehaviour script, string method, params object[] args) {
            var key = (script.GetType(), method);
            if (!methods.TryGetValue(key, out var info)) {
                methods[key] = info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try {
                info?.Invoke(script, args);
            } catch (TargetInvocationException e) {
                Report(e.InnerException, script.GetType().Name + "." + method);
            }
        }

        static void Report(Exception e, string where) => Console.WriteLine(e.GetType().Name + ": " + e.Message + " (" + where + ")");

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) => Resume(new Routine { owner = owner, steps = steps });

        static void Resume(Routine routine) {
            routines.Remove(routine);
            try {
                if (!routine.steps.MoveNext()) {
                    return;
                }
            } catch (Exception e) {
                Report(e, routine.owner.GetType().Name + " coroutine");
                return;
            }
            routine.wait = (routine.steps.Current as WaitForSeconds)?.seconds ?? 0;
            routines.Add(routine);
        }

        static void Animate() {
            foreach (var animator in Object.FindObjectsOfType<Animator>().Where(a => a.state != null)) {
                float before = animator.stateTime;
                animator.stateTime += Time.deltaTime;
                foreach (var e in animator.events.Where(e => e.state == animator.state && before < e.time && animator.stateTime >= e.time)) {
                    animator.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(script => Call(script, e.method));
                }
            }
        }

        // Gravity and velocity move rigidbodies; two boxes that start to overlap, one with a rigidbody, send OnTriggerEnter to both objects.
        static void Physics() {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) {
                if (body.useGravity) {
                    body.velocity.y -= 9.81f * Time.deltaTime;
                }
                body.transform.position += body.velocity * Time.deltaTime;
            }

            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders.Where(c => c.GetComponent<Rigidbody>() != null)) {
                foreach (var b in colliders.Where(b => b.gameObject != a.gameObject && !now.Contains((b, a)) && Overlap(a, b))) {
                    now.Add((a, b));
                    // Only OnTriggerEnter is sent, while Unity also sends OnTriggerStay as the
                    // overlap lasts and OnTriggerExit when it ends.
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) {
                        Send(a.gameObject, b);
                        Send(b.gameObject, a);
                    }
                }
            }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b) {
            Vector3 distance = a.transform.position + a.center - b.transform.position - b.center, reach = (a.size + b.size) * 0.5f;
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y && Math.Abs(distance.z) < reach.z;
        }

        static void Send(GameObject target, Collider other) {
            foreach (var script in target.components.OfType<MonoBehaviour>().ToList()) {
                Call(script, "OnTriggerEnter", other);
            }
        }

        static void Kill(GameObject gameObject) {
            if (gameObject.destroyed) {
                return;
            }
            gameObject.destroyed = true;
            live.Remove(gameObject);
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.children.ToList().ForEach(child => Kill(child.gameObject));
            gameObject.transform.parent?.children.Remove(gameObject.transform);
        }

        // Copies an object with its children and components, pointing references into the copied hierarchy at the copies.
        internal static GameObject Clone(GameObject source) {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(source, copies);
            foreach (var component in copies.Values.OfType<Component>()) {
                for (var type = component.GetType(); type != typeof(Object); type = type.BaseType) {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out var copied)) {
                            field.SetValue(component, copied);
                        }
                    }
                }
            }
            copy.transform.parent = null;
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> copies) {
            var copy = (GameObject)source.Duplicate();
            copies[source] = copy;
            live.Add(copy);
            copy.components = source.components.Select(component => {
                var copied = (Component)component.Duplicate();
                copies[component] = copied;
                if (copied is MonoBehaviour script) {
                    script.started = false;
                }
                return copied;
            }).ToList();
            copy.transform = (Transform)copies[source.transform];
            copy.transform.children = source.transform.children.Select(child => Copy(child.gameObject, copies).transform).ToList();
            return copy;
        }
    }
}
