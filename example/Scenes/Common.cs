/*
 * Builds the objects that every scene needs: a camera, an event system, the menu, scene,
 * localization, aim and cursor managers, and a sound manager. The sound manager gets four child
 * AudioSources and several clips, each passed to Kit.Add under a field name. Managers returns the
 * MenuManager so that the scene builder can give it first buttons once its own menus exist.
 * PlayerAnim and Source are small helpers, used to wire the player and the sound manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The managers every scene holds; the caller sets MenuManager's first buttons once its menus exist.</summary>
        private static MenuManager Managers()
        {
            GameObject camera = Kit.Obj("Main Camera", null, 0, 0);
            // The MainCamera tag is what Camera.main looks up, so scripts that use it find this
            // camera.
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            Kit.Obj("EventSystem").AddComponent<EventSystem>();
            MenuManager menu = Kit.Obj("MenuManager").AddComponent<MenuManager>();
            Kit.Obj("SceneLoader").AddComponent<SceneLoader>();
            Kit.Obj("LocalizationManager").AddComponent<LocalizationManager>();
            Kit.Obj("GlobalAimManager").AddComponent<GlobalAimManager>();
            Kit.Obj("GamepadCursor").AddComponent<GamepadCursor>();
            GameObject sound = Kit.Obj("ManagerSound");
            Kit.Add<ManagerSound>(sound,
                "musicSource", Source(sound, "Music", "music"),
                "environmentSource", Source(sound, "Environment", "environment"),
                "sfxSource", Source(sound, "SFX", null),
                "attackSource", Source(sound, "Attack", null),
                "clickClip", Kit.Clip("click"),
                "dodgeClip", Kit.Clip("dodge"),
                "bossFightMusic", Kit.Clip("boss music"),
                "bossFightEnvironment", Kit.Clip("boss environment"));
            return menu;
        }

        /// <summary>The player's controller: its walk clip calls FootStep.Step at most every 0.35 s while isMove is set.</summary>
        private static RuntimeAnimatorController PlayerAnim()
        {
            return Kit.Anim("player", new ControllerEvent { parameter = "isMove", value = true, interval = 0.35f, message = "Step" });
        }

        private static AudioSource Source(GameObject parent, string name, string clip)
        {
            AudioSource source = Kit.Obj(name, parent.transform).AddComponent<AudioSource>();
            // A null clip leaves the source empty, as for SFX and Attack, which get no clip here.
            if (clip != null) source.clip = Kit.Clip(clip);
            return source;
        }
    }
}
