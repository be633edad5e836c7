// The start: builds the three scenes of the build, as Unity's player would from the scene files,
// and reads typed commands, one a line, as the user's mouse and keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    private class HostError : Exception
    {
        public HostError(string message) : base(message) { }
    }

    private static Transform prefabs;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quitted && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        if (!Engine.quitted) Run("quit");
    }

    public static void Start()
    {
        Engine.scenes[0] = BuildLoader;
        Engine.scenes[1] = BuildChecklist;
        Engine.scenes[2] = BuildCalculators;
        SceneManager.LoadScene(0);
        Settle();
    }

    /// <summary>Runs frames until no tween and no scene load is pending.</summary>
    public static void Settle()
    {
        do
        {
            Engine.Frame();
            Input.keysPressed.Clear();
            Input.mouseButtonPressed = false;
        }
        while (!Engine.quitted && (Engine.LoadPending || DOTween.TotalPlayingTweens() > 0));
    }

    public static void Run(string line)
    {
        var words = line.Trim().Split(' ');
        try
        {
            switch (words[0])
            {
                case "click": Click(Find(words[1])); break;
                case "type": Type(Find<InputField>(words[1]), string.Join(" ", words.Skip(2))); break;
                case "select": Find<Dropdown>(words[1]).value = int.Parse(words[2]); break;
                case "key": Input.keysPressed.Add(Enum.Parse<KeyCode>(words[1])); break;
                case "drag": Drag(words.Skip(1).Select(float.Parse).ToArray()); break;
                case "pause": Engine.SendToAll("OnApplicationPause", true); break;
                case "resume": Engine.SendToAll("OnApplicationPause", false); break;
                case "show": Show(); return;
                case "quit": Application.Quit(); break;
                default: throw new HostError("unknown command: " + line);
            }
        }
        catch (Exception e) when (e is HostError || e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("error: " + e.Message);
            return;
        }
        Settle();
    }

    /// <summary>NAME, or NAME#N for the Nth active one in hierarchy order.</summary>
    private static GameObject Find(string spec)
    {
        var parts = spec.Split('#');
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        var found = new List<GameObject>();
        foreach (var root in Engine.Roots.ToArray()) Collect(root, parts[0], found);
        if (found.Count < n) throw new HostError("no visible " + spec);
        return found[n - 1];
    }

    private static void Collect(GameObject go, string name, List<GameObject> found)
    {
        if (!go.activeSelf) return;
        if (go.name == name) found.Add(go);
        for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, name, found);
    }

    private static T Find<T>(string spec) where T : Component
    {
        return Find(spec).GetComponent<T>() ?? throw new HostError(spec + " is not a " + typeof(T).Name);
    }

    private static void Click(GameObject target)
    {
        if (target.GetComponent<Button>() is Button button) button.onClick.Invoke();
        else if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = toggle.group != null || !toggle.isOn;
        else throw new HostError(target.name + " can't be clicked");
    }

    private static void Type(InputField field, string text)
    {
        field.text = "";
        foreach (char c in text)
        {
            char added = field.onValidateInput == null ? c : field.onValidateInput(field.text, field.text.Length, c);
            if (added != '\0') field.text += added;
        }
    }

    private static void Drag(float[] p)
    {
        Input.mousePosition = new Vector3(p[0], p[1], 0f);
        Input.mouseButtonPressed = Input.mouseButtonHeld = true;
        Engine.Frame();
        Input.mouseButtonPressed = false;
        Input.mousePosition = new Vector3(p[2], p[3], 0f);
        Engine.Frame();
        Input.mouseButtonHeld = false;
    }

    /// <summary>Prints the active hierarchy, one object a line, with its control's state.</summary>
    private static void Show()
    {
        foreach (var root in Engine.Roots.ToArray()) Show(root, 0);
    }

    private static void Show(GameObject go, int depth)
    {
        if (!go.activeSelf) return;
        var line = new string(' ', depth * 2) + go.name;
        if (go.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
        if (go.GetComponent<Toggle>() is Toggle toggle) line += toggle.isOn ? " [x]" : " [ ]";
        if (go.GetComponent<InputField>() is InputField field) line += " input=\"" + field.text + "\"";
        if (go.GetComponent<Dropdown>() is Dropdown dropdown) line += " value=" + dropdown.value;
        if (go.GetComponent<Slider>() is Slider slider) line += " value=" + slider.value.ToString("0.##");
        if (go.GetComponent<Image>() is Image image) line += " alpha=" + image.color.a;
        if (go.transform.localPosition != Vector3.zero) line += " at " + go.transform.localPosition;
        if (go.transform.localScale != Vector3.one) line += " scale " + go.transform.localScale;
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }

    private static GameObject New(string name, Transform parent)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    private static T Root<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    private static T Filled<T>() where T : Component
    {
        var behaviour = Root<T>();
        Fill(behaviour, behaviour.transform);
        return behaviour;
    }

    /// <summary>
    /// Fills the unset scene fields as the scene file would: each object named after its field, a
    /// panel (a [Header]'s RectTransform or a "...View") holding the controls after it, prefabs under
    /// an inactive root. Panels start hidden.
    /// </summary>
    private static void Fill(object target, Transform basis)
    {
        var group = basis;
        foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            var type = field.FieldType;
            if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.IsDefined(typeof(NonSerializedAttribute))) continue;
            if (field.IsDefined(typeof(HeaderAttribute))) group = basis;
            if (type == typeof(Texture2D))
            {
                field.SetValue(target, new Texture2D(16, 16));
            }
            else if (type.IsSubclassOf(typeof(CalculatorsView.View)))
            {
                var view = (CalculatorsView.View)Activator.CreateInstance(type);
                var container = New(field.Name, basis);
                container.SetActive(false);
                view.container = (RectTransform)container.transform;
                field.SetValue(target, view);
                Fill(view, container.transform);
            }
            else if ((type == typeof(GameObject) || type.IsSubclassOf(typeof(Component))) && field.GetValue(target) == null)
            {
                var go = New(field.Name, field.Name.EndsWith("Prefab") ? prefabs : group);
                var value = type == typeof(GameObject) ? go : type == typeof(RectTransform) ? go.transform : (object)go.AddComponent(type);
                field.SetValue(target, value);
                if (type == typeof(RectTransform) && (field.IsDefined(typeof(HeaderAttribute)) || field.Name.EndsWith("View")))
                {
                    group = go.transform;
                    go.SetActive(false);
                }
                if (type.Assembly == typeof(ViewManager).Assembly) Fill(value, go.transform);
            }
        }
    }

    private static void Group(Component holder, params Toggle[] toggles)
    {
        var group = holder.gameObject.AddComponent<ToggleGroup>();
        foreach (var toggle in toggles) toggle.group = group;
    }

    private static void NewPrefabRoot()
    {
        prefabs = New("prefabs", null).transform;
        prefabs.gameObject.SetActive(false);
    }

    private static void BuildLoader()
    {
        var loadingBar = New("loadingBar", null).AddComponent<Slider>();
        Root<SceneLoader>().loadingBar = loadingBar;
    }

    private static void BuildChecklist()
    {
        NewPrefabRoot();
        Root<ControlListManager>();
        Root<QuestionManager>().Questions = Questions();
        var views = Filled<ViewManager>();
        views.selectActionView.gameObject.SetActive(true);
        views.foundProblemsText.text = "Liczba znalezionych problemów: {0}";
        views.controlListsContainer.gameObject.AddComponent<ToggleGroup>();
        Group(views.selectCategoryView, views.toggleCechyPracy, views.toggleOtoczeniePracy);
        views.toggleCechyPracy.isOn = views.togglePhysical.isOn = views.toggleSight.isOn = views.toggleAuditory.isOn = views.toggleIntelectual.isOn = true;
        var answers = views.questionPrefab.subQuestionPrefab;
        Group(answers, answers.GetComponentsInChildren<Toggle>());
        views.questionPrefab.GetComponentsInChildren<Image>()[0].color = new Color(1f, 0.8f, 0.2f, 0f);

        var tabs = New("tabPaneGroup", views.workEnvironmentQuestionsView).AddComponent<TabPaneGroup>();
        var tabToggles = tabs.gameObject.AddComponent<ToggleGroup>();
        var panels = new[] { views.outsideBuildingQuestionsContainer, views.insideBuildingQuestionsContainer, views.workRoomOrPlaceQuestionsContainer };
        var names = new[] { "outsideBuildingTab", "insideBuildingTab", "workRoomOrPlaceTab" };
        for (int i = 0; i < panels.Length; i++)
        {
            var tab = New(names[i], tabs.transform);
            var toggle = tab.AddComponent<Toggle>();
            toggle.group = tabToggles;
            toggle.isOn = i == 0;
            var button = tab.AddComponent<TabPaneButton>();
            button.group = tabs;
            button.panel = panels[i];
            button.order = i;
        }

        var guidelines = Filled<RamoweWytyczne>();
        guidelines.image.gameObject.AddComponent<Gestures>();
        var close = New("closeButton", guidelines.ramoweWytyczneView).AddComponent<Button>();
        close.onClick.AddListener(() => guidelines.ramoweWytyczneView.gameObject.SetActive(false));

        Filled<Popup>();
        Root<Screenshoter>();
    }

    private static List<Question> Questions()
    {
        var height = NewQuestion("cp-wysokosc", 1, QuestionCategory.WorkCharacteristics, 0, Disability.Physical | Disability.Sight, "Czy stanowisko pracy można dostosować do wzrostu pracownika?", 12);
        var desk = NewQuestion("cp-blat", 2, QuestionCategory.WorkCharacteristics, 0, Disability.Physical, "Czy blat biurka ma regulowaną wysokość?", 13);
        height.relevantQuestions = new[] { desk };
        var noise = NewQuestion("cp-halas", 3, QuestionCategory.WorkCharacteristics, 0, Disability.Auditory | Disability.Intellectual, "Czy w pomieszczeniu panuje hałas utrudniający rozmowę?");
        noise.correctAnswer = QuestionAnswer.No;
        noise.allowDuplicating = false;
        var disabled = NewQuestion("cp-wylaczone", 4, QuestionCategory.WorkCharacteristics, 0, (Disability)30, "Czy pytanie wycofane z listy jest widoczne?");
        disabled.Enabled = false;
        return new List<Question>
        {
            height, desk, noise, disabled,
            NewQuestion("ot-dojscie", 5, QuestionCategory.WorkEnvironment, QuestionWorkEnvironment.OutsideBuilding, Disability.Physical | Disability.Sight, "Czy dojście do budynku jest pozbawione progów i schodów?", 20),
            NewQuestion("ot-winda", 6, QuestionCategory.WorkEnvironment, QuestionWorkEnvironment.InsideBuilding, Disability.Physical | Disability.Auditory, "Czy winda podaje komunikaty głosowe i wizualne?", 21),
            NewQuestion("ot-oznaczenia", 7, QuestionCategory.WorkEnvironment, QuestionWorkEnvironment.WorkRoomOrPlace, Disability.Sight | Disability.Intellectual, "Czy oznaczenia w pomieszczeniu są czytelne i kontrastowe?"),
        };
    }

    private static Question NewQuestion(string uniqueId, int numericId, QuestionCategory category, QuestionWorkEnvironment place, Disability disabilities, string content, int guidelinesPage = -1)
    {
        var question = ScriptableObject.CreateInstance<Question>();
        question.uniqueId = uniqueId;
        question.numericId = numericId;
        question.QuestionCategory = category;
        question.WorkEnvironment = place;
        question.Content = content;
        question.guidelinesPage = guidelinesPage;
        question.relevantQuestions = new Question[0];
        typeof(Question).GetField("Disabilities", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(question, disabilities);
        return question;
    }

    private static void BuildCalculators()
    {
        var calculators = Filled<CalculatorsView>();
        var menu = calculators.View0_WybierzKalkulator;
        menu.container.gameObject.SetActive(true);
        calculators.Calc1_WplatyObowiazkowe.Screen0.gameObject.SetActive(true);
        menu.Calc1Info = "Kalkulator wpłat obowiązkowych liczy wpłatę na PFRON przed i po zatrudnieniu osób niepełnosprawnych.";
        menu.Calc2AInfo = "Kalkulator kosztu pracownika: dofinansowanie do 75% kosztów płacy, nie więcej niż kwota dla stopnia niepełnosprawności.";
        menu.Calc2BInfo = "Kalkulator kosztu pracownika: dofinansowanie do 90% kosztów płacy, nie więcej niż kwota dla stopnia niepełnosprawności.";
        menu.Calc3Info = "Kalkulator zwrotu kosztów przystosowania stanowiska pracy osoby niepełnosprawnej.";
        calculators.Calc1_WplatyObowiazkowe.listaSchorzenSzczegolnych = "Schorzenia szczególne: choroba psychiczna, upośledzenie umysłowe, całościowe zaburzenia rozwojowe, epilepsja, niewidomi.";
        Filled<Popup>();
        Root<Screenshoter>();
    }
}
