/*
 * Registers one build action per scene name with EngineHost, and that action runs whenever the
 * scene loads. It empties Buttons, adds IAPManager and GooglePGS on the first load only, adds the
 * scene's manager and any fields set by hand, then calls EngineHost.FillScene. Only after
 * FillScene does it hide objects, move receivers under their panels and add buttons, since the
 * objects it touches there are fields it does not set itself. Buttons then lists each wired button
 * with the method it calls and that call's argument, which Player.Tap matches by method name and
 * argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes the scripts load, each building the objects its scene holds; the engine stand-in
/// fills every other serialized field. A builder then hides what the scripts only ever show, puts
/// panels' receivers inside them and wires the buttons that the scripts show and hide. The first
/// scene loaded also holds IAPManager and GooglePGS, which keep themselves across scenes.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Register resets this, so a fresh Player.Start, which calls Register after EngineHost.Reset,
    /// adds the kept objects again on its first scene. Later loads skip them.
    /// </summary>
    static bool keptObjectsMade;

    /// <summary>The loaded scene's wired buttons, each with the method its click calls and that call's argument.</summary>
    public static readonly List<(Button button, Delegate call, int? argument)> Buttons = new List<(Button, Delegate, int?)>();

    public static void Register()
    {
        keptObjectsMade = false;
        Scene("Disclaimer", () => Add<Bundle.DisclaimerManager>());
        Scene("FirstChoice", () =>
        {
            var manager = Add<Bundle.FirstChoiceManager>();
            manager.Panel_Main = new GameObject("Panel_Main");
            // Tiles carry ids 1 to 5 here, so the array has five entries and the tile with id 1
            // sits at index 0.
            manager.CandidateItemArray = Items<FirstChoiceItemReceiver>(manager.Panel_Main, 1, 5, (item, id) => item.ID = id);
            EngineHost.FillScene();
            // Btn_Done is not set in this builder, so it is read only once FillScene has run.
            Tappable(manager.Btn_Done, manager.DoneClick);
        });
        Scene("TutorialBeforeGame", () => Add<TutorialManager>());
        Scene("TutorialAfterGame", () => Add<TutorialManager>());
        Scene("Menu", () =>
        {
            var menu = Add<MenuManager>();
            Add<BreakingNewsItemManager>().BreakingNewsItem = NewsItem();
            EngineHost.FillScene();
            // Both panels start hidden and their buttons are added inside them, so Player.Tap
            // reports those buttons hidden until the manager shows the panel.
            Hide(menu.Panel_Continue, menu.Panel_Rate);
            // The panel must have a child named Continue, or Find gives null and this line throws.
            // The buttons go on its new children Btn_ContinueClick and Btn_RestartClick.
            Tappables(menu.Panel_Continue.transform.Find("Continue").gameObject, menu.ContinueClick, menu.RestartClick);
            // In the same way, Btn_SubmitRate and Btn_DisableRate are made under the child Rate.
            Tappables(menu.Panel_Rate.transform.Find("Rate").gameObject, menu.SubmitRate, menu.DisableRate);
        });
        Scene("Game", () =>
        {
            var games = Add<GamesManager>();
            games.FeedbackEmoji_Prefab = FeedbackEmoji();
            EngineHost.FillScene();
            Hide(games.Panel_Quiz, games.Panel_Event, games.Panel_Result, games.Image_CandidateAnswer, games.RightUpMic, games.RightDownMic, games.LeftDownMic, games.LeftUpMic);
            // Under its panel, each receiver is inactive in the hierarchy while the panel is
            // hidden, and its texts appear under the panel's path in Show.
            games.NormalQuizReceiver.transform.parent = games.Panel_Quiz.transform;
            games.EventQuizReceiver.transform.parent = games.Panel_Event.transform;
            games.ResultReceiver.transform.parent = games.Panel_Result.transform;
            games.Text_CandidateAnswer.transform.parent = games.Image_CandidateAnswer.transform;
            // Answer boxes 0, 1 and 2 call ClickNormalQuizAnswer with 0, 1 and 2, so the command
            // tap ClickNormalQuizAnswer 1 picks the second box.
            Answers(games.ClickNormalQuizAnswer, games.NormalQuizReceiver.Panel_Ans_0, games.NormalQuizReceiver.Panel_Ans_1, games.NormalQuizReceiver.Panel_Ans_2);
            Answers(games.ClickEventQuizAnswer, games.EventQuizReceiver.Panel_Ans_0, games.EventQuizReceiver.Panel_Ans_1, games.EventQuizReceiver.Panel_Ans_2);
            // Both result buttons call ClickResultDone, and Tap uses the first of them that is
            // shown, in the order they were added.
            Tappable(games.ResultReceiver.Btn_ResultDone, games.ClickResultDone);
            Tappable(games.ResultReceiver.Btn_ResultDone_Votingdate, games.ClickResultDone);
        });
        Scene("VotingDate", () =>
        {
            var voting = Add<VotingDateManager>();
            EngineHost.FillScene();
            Tappable(voting.Button_Done, voting.DoneBtnClick);
        });
        Scene("ResultDetail", () =>
        {
            var detail = Add<ResultDetailManager>();
            EngineHost.FillScene();
            Tappable(detail.ResultDetailReceiver.Btn_ResultDone, detail.ClickResultDetailDone);
        });
        // The three result scenes share one builder and so get the same objects and wiring.
        Scene("ResultWin", Result);
        Scene("ResultLose", Result);
        Scene("ResultOut", Result);
        Scene("Upgrade", () =>
        {
            var manager = Add<UpgradeManager>();
            manager.Panel_Main = new GameObject("Panel_Main");
            manager.CandidateItemArray = Items<UpgradeItemReceiver>(manager.Panel_Main, 0, 6, (item, id) => item.ID = id);
            EngineHost.FillScene();
            Tappable(manager.Btn_Back, manager.BackClick);
            Tappable(manager.Btn_Shop, manager.ShopClick);
        });
        Scene("UpgradeDetail", () =>
        {
            var detail = Add<UpgradeDetailManager>();
            EngineHost.FillScene();
            Tappable(detail.Btn_Back, detail.BackClick);
            Tappable(detail.Btn_Shop, detail.ShopClick);
            Tappable(detail.Receiver.UpgradeButton, detail.UpgradeClick);
            Tappable(detail.Receiver.SelectBtn, detail.SelectClick);
        });
        Scene("Shop", () =>
        {
            var shop = Add<ShopManager>();
            EngineHost.FillScene();
            Hide(shop.Image_NovicePackage_Soldout);
            Tappable(shop.Btn_Back, shop.BackClick);
        });
        Scene("Letter", () =>
        {
            var letter = Add<LetterManager>();
            EngineHost.FillScene();
            // These four start hidden. Their buttons are wired anyway, but Tap reaches them only
            // once something shows them.
            Hide(letter.Btn_Close, letter.Btn_Buy, letter.Btn_Read, letter.Panel_Thanks);
            Tappable(letter.Btn_Close, letter.BackClick);
            Tappable(letter.Btn_Buy, letter.BuyProduct_NovicePackage);
            Tappable(letter.Btn_Read, letter.ReadClick);
        });
    }

    /// <summary>ResultWin, ResultLose and ResultOut: the lucky wheel and the particles start hidden.</summary>
    static void Result()
    {
        var result = Add<ResultManager>();
        EngineHost.FillScene();
        var wheel = result.LuckyWheelManager;
        Hide(wheel.gameObject, wheel.Panel_GotTicket);
        Hide(result.Particle_Normal);
        Hide(result.Particle_Money);
        Tappable(wheel.Button_StartADs, wheel.ShowRewardedADs);
        Tappable(wheel.Button_Back, wheel.Close);
    }

    static void Scene(string name, Action build)
    {
        EngineHost.RegisterScene(name, () =>
        {
            // Buttons is emptied first so that Tap never matches a button from a scene that was
            // unloaded.
            Buttons.Clear();
            // The kept objects are made only once: their Awake keeps them across loads, so a
            // second copy would also replace their static instance.
            if (!keptObjectsMade)
            {
                keptObjectsMade = true;
                Add<IAPManager>();
                Add<GooglePGS>();
            }
            build();
        });
    }

    /// <summary>
    /// Each added object is a root named after its type, such as MenuManager, which is where Show's
    /// paths and Player.Find begin.
    /// </summary>
    static T Add<T>() where T : MonoBehaviour, new() => new GameObject(typeof(T).Name).AddComponent<T>();

    static void Hide(params GameObject[] objects)
    {
        // SetActive(false) also makes every child inactive in the hierarchy, which is what
        // Player.Tap and Show test.
        foreach (var hidden in objects) hidden.SetActive(false);
    }

    /// <summary>Gives the object a button whose click calls the method, as the scene's data wires it.</summary>
    static void Tappable(GameObject target, Action call) => Tappable(target, call, null, call);

    /// <summary>
    /// call and click are kept apart because Tap matches on call's method name and argument while
    /// the button runs click. For Answers, call is the answer method and click is a closure such as
    /// () =&gt; answer(2), recorded with argument 2. For plain buttons, both are the same action
    /// with argument null.
    /// </summary>
    static void Tappable(GameObject target, Delegate call, int? argument, Action click)
    {
        var button = target.AddComponent<Button>();
        button.onClick.AddListener(click);
        Buttons.Add((button, call, argument));
    }

    /// <summary>A button per method under the parent, named Btn_ and the method's name.</summary>
    static void Tappables(GameObject parent, params Action[] calls)
    {
        // The child name comes from the delegate's method, so ContinueClick gives
        // Btn_ContinueClick.
        foreach (var call in calls) Tappable(Child(parent, "Btn_" + call.Method.Name), call);
    }

    /// <summary>Answer box N calls the answer method with N.</summary>
    static void Answers(Action<int> answer, params GameObject[] boxes)
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            // The copy is needed because all iterations share the loop variable i. Closures over i
            // would all see its final value, 3 for three boxes.
            int id = i;
            Tappable(boxes[i], answer, id, () => answer(id));
        }
    }

    /// <summary>
    /// Candidate tiles Item_first..Item_last under Panel_Main/Panel, each with its receiver and id.
    /// </summary>
    static GameObject[] Items<T>(GameObject panelMain, int first, int last, Action<T, int> setID) where T : MonoBehaviour, new()
    {
        // first 0 and last 6 give seven slots, and id 3 goes to index 3 - 0 = 3.
        var items = new GameObject[last - first + 1];
        for (int id = first; id <= last; id++)
        {
            var item = new GameObject("Item_" + id);
            // Each tile is parented to Panel_Main's child named Panel.
            item.transform.parent = panelMain.transform.Find("Panel");
            setID(item.AddComponent<T>(), id);
            items[id - first] = item;
        }
        return items;
    }

    /// <summary>
    /// GamesManager gets this prefab, with a sprite renderer and the emoji controller, before
    /// FillScene runs.
    /// </summary>
    static GameObject FeedbackEmoji() => EngineHost.Prefab("FeedbackEmoji", prefab =>
    {
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<FeedbackEmojiController>();
    });

    /// <summary>
    /// A news item: child 0 the title badge image holding the title text, child 1 the content text.
    /// </summary>
    static GameObject NewsItem() => EngineHost.Prefab("BreakingNewsItem", prefab =>
    {
        var receiver = prefab.AddComponent<BreakingNewsItemReceiver>();
        var layout = prefab.AddComponent<HorizontalLayoutGroup>();
        layout.spacing = 20;
        layout.padding.left = 30;
        // Image_Title is created before Text_Content, which makes it child 0 and the content child
        // 1.
        var badge = Child(prefab, "Image_Title");
        badge.AddComponent<Image>().sprite = new Sprite();
        receiver.Text_Title = Child(badge, "Text_Title").AddComponent<Text>();
        receiver.Text_Content = Child(prefab, "Text_Content").AddComponent<Text>();
    });

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
