using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The camp: the player, pause menu, shop, weapon rack, wanted board, tutorial guide, portal and props.</summary>
        private static void Camping()
        {
            MenuManager menu = Managers();
            Transform canvas = Kit.Ui("Canvas").transform;
            Buttons buttons = Kit.Obj("Buttons").AddComponent<Buttons>();
            CampPlayer();
            CampPause(menu, canvas, buttons);
            CampShop(canvas);
            CampWeapons(canvas);
            CampWanted(canvas);
            CampGuide(canvas);
            GameObject portal = Kit.Ui("PortalMenu", canvas);
            Button toStage = Kit.Button("ToStage", portal.transform, () => buttons.LoadSceneLoader("stage"));
            Kit.Button("ToBoss", portal.transform, () => buttons.LoadSceneLoader("boss"));
            CampDetector("Portal", 6, -6, portal, toStage);
            CampWorld();
        }

        private static void CampPlayer()
        {
            GameObject player = Kit.Obj("Player");
            player.tag = "Player";
            player.layer = LayerMask.NameToLayer("Player");
            player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("player");
            player.AddComponent<AudioSource>();
            Animator animator = Kit.Add<Animator>(player, "runtimeAnimatorController", PlayerAnim());
            ManagerAnimation anim = Kit.Add<ManagerAnimation>(player, "animator", animator);
            Kit.Add<FootStep>(player, "clipsStepHard", new[] { Kit.Clip("step hard 1"), Kit.Clip("step hard 2") },
                "clipsStepSoft", new[] { Kit.Clip("step soft 1"), Kit.Clip("step soft 2") });
            Kit.Add<PlayerBehaviour>(player, "maxHealth", 90f, "speed", 50f, "anim", anim);
        }

        /// <summary>CampingManager's pause menu (Resume, Options, Menu) and the options panel with the language dropdown.</summary>
        private static void CampPause(MenuManager menu, Transform canvas, Buttons buttons)
        {
            CampingManager camping = Kit.Obj("CampingManager").AddComponent<CampingManager>();
            GameObject pause = Kit.Ui("PauseMenu", canvas);
            GameObject options = Kit.Ui("OptionsMenu", canvas);
            Button resume = Kit.Button("Resume", pause.transform, camping.ResumeCamping);
            CampSwitch("Options", pause.transform, options, pause);
            Kit.Button("Menu", pause.transform, camping.ExiteCamping).onClick.AddListener(() => buttons.LoadSceneLoader("MainMenu"));
            Kit.Text("OptionsTitle", options.transform).gameObject.AddComponent<LocalizedTextMeshPro>().key = "menu_options";
            TMP_Dropdown language = Kit.Dropdown("Language", options.transform, "English", "Português", "Español", "日本語");
            Kit.Ui("Content", Kit.Ui("Viewport", language.template).transform);
            language.gameObject.AddComponent<LanguageDropdown>();
            CampSwitch("Back", options.transform, pause, options);
            pause.SetActive(false);
            options.SetActive(false);
            Kit.Set(camping, "menuPaused", pause, "optionsMenu", options);
            Kit.Set(menu, "pauseMenuFirstButton", resume.gameObject);
        }

        /// <summary>A button that shows one object and hides others (ButtonMenuController).</summary>
        private static Button CampSwitch(string name, Transform parent, GameObject show, params GameObject[] hide)
        {
            Button b = Kit.Button(name, parent);
            b.onClick.AddListener(Kit.Add<ButtonMenuController>(b.gameObject, "objectToActivate", show, "objectsToDeactivate", hide).ActivateObject);
            return b;
        }

        /// <summary>The shopkeeper (DetectPlayer) and the shop: coins, tabs and one ShopItem per key the run reads.</summary>
        private static void CampShop(Transform canvas)
        {
            Kit.Add<CurrencyManager>(Kit.Obj("CurrencyManager"), "coinText", Kit.Text("Coins", canvas));
            Kit.Obj("ShopManager").AddComponent<ShopManager>();
            GameObject shop = Kit.Ui("Shop", canvas);
            string[] tabs = { "Upgrades", "Stands", "Cards" };
            GameObject[] pages = tabs.Select(t => Kit.Ui(t + "Page", shop.transform)).ToArray();
            List<Button> tabButtons = new List<Button>();
            for (int i = 0; i < tabs.Length; i++)
            {
                Button tab = CampSwitch(tabs[i] + "Tab", shop.transform, pages[i], pages.Where((p, j) => j != i).ToArray());
                Kit.Add<MenuPage>(tab.gameObject, "page", pages[i]);
                tabButtons.Add(tab);
                pages[i].SetActive(i == 0);
            }
            var items = new (ItemType type, string name, int cost, string en, string pt, string es, string ja)[]
            {
                (ItemType.Upgrade, "XpUpgrade", 100, "XP Boost", "Bônus de XP", "Bono de XP", "経験値ブースト"),
                (ItemType.Upgrade, "HealthUpgrade", 150, "Max Health", "Vida Máxima", "Salud Máxima", "最大体力"),
                (ItemType.Upgrade, "ReloadUpgrade", 120, "Quick Hands", "Mãos Rápidas", "Manos Rápidas", "早業"),
                (ItemType.Upgrade, "ReloadSpeedUpgrade", 200, "Speed Loader", "Carregador Rápido", "Cargador Rápido", "スピードローダー"),
                (ItemType.Upgrade, "DoubleXpUpgrade", 1000, "Double XP", "XP em Dobro", "XP Doble", "経験値2倍"),
                (ItemType.Stand, "DragonZeppelin", 300, "Dragon Zeppelin", null, null, null),
                (ItemType.Stand, "ThunderRose", 300, "Thunder Rose", null, null, null),
                (ItemType.Stand, "PheonixRiffs", 350, "Pheonix Riffs", null, null, null),
                (ItemType.Stand, "ShadowWhisper", 400, "Shadow Whisper", null, null, null),
                (ItemType.Card, "FireBullet", 250, "Fire Bullet", "Bala de Fogo", "Bala de Fuego", "火炎弾")
            };
            List<Button> buys = new List<Button>();
            foreach (var it in items)
            {
                int page = it.type == ItemType.Upgrade ? 0 : it.type == ItemType.Stand ? 1 : 2;
                var names = new[] { ("en", it.en), ("pt", it.pt), ("es", it.es), ("ja", it.ja) }.Where(n => n.Item2 != null)
                    .Select(n => new LocalizedText { languageCode = n.Item1, text = n.Item2 }).ToList();
                ShopItemSO so = Kit.Asset<ShopItemSO>(it.name, "itemImage", Kit.Sprite(it.name.ToLower()), "itemName", it.name,
                    "cost", it.cost, "tier", 1, "itemType", it.type, "localizedNames", names);
                Button buy = Kit.Button("Buy_" + it.name, pages[page].transform);
                ShopItem item = Kit.Add<ShopItem>(buy.gameObject, "costText", Kit.Text(it.name + "Cost", buy.transform),
                    "nameText", Kit.Text(it.name + "Name", buy.transform), "buyButton", buy, "itemSO", so,
                    "activeButton", tabButtons[page], "itemImage", Kit.Image(it.name + "Icon", buy.transform), "page", pages[page]);
                buy.onClick.AddListener(item.OnBuyButtonClicked);
                buys.Add(buy);
            }
            Kit.Add<ButtonSelected>(shop, "primaryButtons", buys, "fallbackButtons", tabButtons);
            shop.SetActive(false);
            GameObject keeper = CampNpc("Shopkeeper", 6, 0);
            keeper.AddComponent<BoxCollider2D>();
            Kit.Add<DetectPlayer>(keeper, "menuHud", shop, "firstButton", tabButtons[0]);
        }

        /// <summary>The weapon rack: WeaponSelector buttons for the three WeaponSOs, in Weapon's index order.</summary>
        private static void CampWeapons(Transform canvas)
        {
            GameObject panel = Kit.Ui("WeaponMenu", canvas);
            WeaponSelector selector = panel.AddComponent<WeaponSelector>();
            string[] names = { "Revolver", "Shotgun", "SubmachineGun" };
            Button[] buttons = names.Select((n, i) => Kit.Button(n, panel.transform, () => selector.SetWeaponDataIndex(i))).ToArray();
            CampDetector("WeaponRack", -6, 0, panel, buttons[0]);
        }

        /// <summary>The wanted board: WantedManager with a WantedPoster prefab and the wanted, the player among them.</summary>
        private static void CampWanted(Transform canvas)
        {
            GameObject poster = Kit.Prefab("WantedPoster");
            Kit.Add<RectTransform>(poster, "sizeDelta", new Vector2(200, 300));
            Kit.Add<WantedPoster>(poster, "npcNameText", Kit.Text("PosterName", poster.transform),
                "npcImage", Kit.Image("PosterImage", poster.transform), "rewardText", Kit.Text("PosterReward", poster.transform));
            GameObject board = Kit.Ui("WantedMenu", canvas);
            RectTransform strip = (RectTransform)Kit.Ui("Posters", board.transform).transform;
            strip.sizeDelta = new Vector2(1000, 300);
            WantedNPCSO[] wanted = new[] { ("Player", 100), ("Iron Maiden", 5000), ("Boomer", 800), ("Witch", 300) }
                .Select(w => Kit.Asset<WantedNPCSO>(w.Item1, "npcName", w.Item1, "npcImage", Kit.Sprite(w.Item1.ToLower()), "baseReward", w.Item2)).ToArray();
            Kit.Add<WantedManager>(board, "postersParent", strip, "wantedPosterPrefab", poster, "wantedNPCs", wanted);
            CampDetector("WantedBoard", 0, 6, board, null);
        }

        /// <summary>The tutorial guide: a DialogueManager with en/pt lines whose end saves the tutorial, frees the player and closes.</summary>
        private static void CampGuide(Transform canvas)
        {
            GameObject hud = Kit.Ui("GuideMenu", canvas);
            GameObject box = Kit.Ui("Dialogue", hud.transform);
            Image portrait = Kit.Image("Portrait", box.transform);
            TextMeshProUGUI text = Kit.Text("DialogueText", box.transform);
            DialogueManager dialogue = box.AddComponent<DialogueManager>();
            GameObject next = Kit.Button("Next", box.transform, dialogue.OnNextButtonPressed).gameObject;
            next.SetActive(false);
            DialogueSO so = Kit.Asset<DialogueSO>("Tutorial", "sprite", Kit.Sprite("guide portrait"), "anim", Kit.Anim("guide talk"),
                "localizedDialogues", new List<DialogueSO.LocalizedSentences>
                {
                    CampLines("en", "Welcome to the camp, traveller!", "The merchant to the east sells upgrades and stands.", "Pick a weapon at the rack to the west, then step into the portal."),
                    CampLines("pt", "Bem-vindo ao acampamento, viajante!", "O mercador a leste vende melhorias e stands.", "Escolha uma arma no suporte a oeste e entre no portal.")
                });
            UnityEvent end = new UnityEvent();
            end.AddListener(() => dialogue.TutorialSave("Tutorial"));
            end.AddListener(dialogue.PlayerCanMove);
            end.AddListener(() => dialogue.OnActiveObject(false));
            Kit.Set(dialogue, "dialogueText", text, "nextButton", next, "dialogueSO", so, "spriteImage", portrait,
                "animator", portrait.gameObject.AddComponent<Animator>(), "canPlayerPaused", true, "onDialogueEnd", end);
            CampDetector("Guide", 0, -6, hud, next);
        }

        private static DialogueSO.LocalizedSentences CampLines(string language, params string[] lines)
        {
            return new DialogueSO.LocalizedSentences { languageKey = language, sentences = lines.ToList(), sentenceImages = new List<Sprite>() };
        }

        /// <summary>An NPC in the world: sprite, Animator and NpcController.</summary>
        private static GameObject CampNpc(string name, float x, float y)
        {
            GameObject go = Kit.Sprite(name, null, x, y).gameObject;
            go.AddComponent<Animator>();
            Kit.Add<NpcController>(go, "npcSO", Kit.Asset<NpcSO>(name, "anim", Kit.Anim(name.ToLower() + " idle"), "animFrame", Kit.Anim(name.ToLower() + " frame")));
            return go;
        }

        /// <summary>A world spot whose DetectPlayerRaycast opens the given menu while the player is near.</summary>
        private static void CampDetector(string name, float x, float y, GameObject menu, Object first)
        {
            menu.SetActive(false);
            Kit.Add<DetectPlayerRaycast>(CampNpc(name, x, y), "menuHud", menu, "firstButton", first, "radius", 1.5f,
                "playerLayer", (LayerMask)LayerMask.GetMask("Player"), "invulnerableLayer", (LayerMask)LayerMask.GetMask("Invulnerable"));
        }

        /// <summary>Ground zones that also hold the camera (FootStep, MagnetCamera), parallax mountains, campfire smoke and trees.</summary>
        private static void CampWorld()
        {
            CampZone("Camp", "GroundHard", -4, 16, 0);
            CampZone("Market", "GroundSoft", 8, 8, 6);
            SpriteRenderer mountains = Kit.Sprite("Mountains", null, 0, 4);
            mountains.sprite.bounds = new Bounds(Vector3.zero, new Vector3(20, 6, 0));
            mountains.gameObject.AddComponent<Parallax>().ParallaxEffect = 0.5f;
            Kit.Sprite("Campfire", null, -2, -2);
            SpriteRenderer smoke = Kit.Sprite("Smoke", null, -2, -1.5f);
            smoke.material = new Material { name = "smoke" };
            Kit.Add<SmokeEffect>(smoke.gameObject, "smokeMaterial", smoke.material, "scrollSpeed", 0.1f);
            RuntimeAnimatorController[] sway = { Kit.Anim("tree sway"), Kit.Anim("tree still") };
            Sprite[] looks = { Kit.Sprite("pine"), Kit.Sprite("oak"), Kit.Sprite("birch") };
            foreach (var (name, x, y) in new[] { ("Tree1", -10f, 8f), ("Tree2", 10f, 8f), ("Tree3", -10f, -8f) })
            {
                SpriteRenderer tree = Kit.Sprite(name, null, x, y);
                tree.gameObject.AddComponent<Animator>();
                Kit.Add<RandomizeAnimator>(tree.gameObject, "controller", sway, "sprites", looks);
            }
        }

        private static void CampZone(string name, string layer, float x, float width, float viewX)
        {
            GameObject zone = Kit.Obj(name, null, x, 0);
            zone.layer = LayerMask.NameToLayer(layer);
            BoxCollider2D box = zone.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, 30);
            box.isTrigger = true;
            Kit.Add<MagnetCamera>(zone, "lookAt", Kit.Obj(name + "View", null, viewX, 0).transform);
        }
    }
}
