using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes the scripts load, each building the objects its scene holds; the engine stand-in
/// fills every other serialized field. The first scene loaded also holds IAPManager and GooglePGS,
/// which keep themselves across scenes.
/// </summary>
public static class Scenes
{
    static bool keptObjectsMade;

    public static void Register()
    {
        keptObjectsMade = false;
        Scene("Disclaimer", () => Add<Bundle.DisclaimerManager>());
        Scene("FirstChoice", () =>
        {
            var manager = Add<Bundle.FirstChoiceManager>();
            manager.Panel_Main = new GameObject("Panel_Main");
            manager.CandidateItemArray = Items<FirstChoiceItemReceiver>(manager.Panel_Main, 1, 5, (item, id) => item.ID = id);
        });
        Scene("TutorialBeforeGame", () => Add<TutorialManager>());
        Scene("TutorialAfterGame", () => Add<TutorialManager>());
        Scene("Menu", () =>
        {
            Add<MenuManager>();
            Add<BreakingNewsItemManager>().BreakingNewsItem = NewsItem();
        });
        Scene("Game", () => Add<GamesManager>().FeedbackEmoji_Prefab = FeedbackEmoji());
        Scene("VotingDate", () => Add<VotingDateManager>());
        Scene("ResultDetail", () => Add<ResultDetailManager>());
        Scene("ResultWin", () => Add<ResultManager>());
        Scene("ResultLose", () => Add<ResultManager>());
        Scene("ResultOut", () => Add<ResultManager>());
        Scene("Upgrade", () =>
        {
            var manager = Add<UpgradeManager>();
            manager.Panel_Main = new GameObject("Panel_Main");
            manager.CandidateItemArray = Items<UpgradeItemReceiver>(manager.Panel_Main, 0, 6, (item, id) => item.ID = id);
        });
        Scene("UpgradeDetail", () => Add<UpgradeDetailManager>());
        Scene("Shop", () => Add<ShopManager>());
        Scene("Letter", () => Add<LetterManager>());
    }

    static void Scene(string name, Action build)
    {
        EngineHost.RegisterScene(name, () =>
        {
            if (!keptObjectsMade)
            {
                keptObjectsMade = true;
                Add<IAPManager>();
                Add<GooglePGS>();
            }
            build();
        });
    }

    static T Add<T>() where T : MonoBehaviour, new() => new GameObject(typeof(T).Name).AddComponent<T>();

    /// <summary>
    /// Candidate tiles Item_first..Item_last under Panel_Main/Panel, each with its receiver and id.
    /// </summary>
    static GameObject[] Items<T>(GameObject panelMain, int first, int last, Action<T, int> setID) where T : MonoBehaviour, new()
    {
        var items = new GameObject[last - first + 1];
        for (int id = first; id <= last; id++)
        {
            var item = new GameObject("Item_" + id);
            item.transform.parent = panelMain.transform.Find("Panel");
            setID(item.AddComponent<T>(), id);
            items[id - first] = item;
        }
        return items;
    }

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
