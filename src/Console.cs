/*
 * Builds an in-game debug overlay entirely from code at Start: a scrolling log panel on the left
 * that mirrors Unity log messages, and a column of modules on the right (hide and mode buttons, an
 * FPS readout, a time-scale control, variable watchers read through reflection, and custom
 * buttons). Unity messages pass through HandleUnityLog into PrintMessage. PrintMessage appends a
 * ConsoleText to textList and, while the panel is shown, takes a Text object from TextBoxPool;
 * visibleLogs holds the textList indices that currently have a box on screen. Update refreshes
 * modules on a timer, expires temporary logs and handles the hidden open button. Start's order
 * matters: the lists and both panels must exist before ChangeMode and SetVisible touch logContent
 * and logViewport.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//Прототип консоли, полноценную версию учтите и исправьте под себя
public class Console : MonoBehaviour
{
    [Header("Настройка логов")]
    [SerializeField] private bool writeOnlyError;
    /// <summary>
    /// While hidden, errors and exceptions still get an on-screen box when this is set; they then
    /// expire like any temporary log.
    /// </summary>
    [SerializeField] private bool writeErrorsWhileHidden;
    /// <summary>
    /// Gates only SaveLogs; reading and clearing saved logs at Start runs whether or not this is
    /// set.
    /// </summary>
    [SerializeField] private bool saveLogs;
    /// <summary>
    /// Height of one text row; a log of n lines is n times this tall and is stacked below the rows
    /// before it.
    /// </summary>
    private const float LOG_HEIGHT = 18; //сколько 1 строка текста
    /// <summary>
    /// SaveLogs keeps only this many of the newest entries.
    /// </summary>
    private const int LOG_SAVE_MAX = 100; //сколько сохранять
    /// <summary>
    /// PrintMessage saves whenever textList.Count is a multiple of this; TextBoxPool also creates
    /// this many boxes at a time when it runs empty.
    /// </summary>
    private const int LOG_SAVE_EVERY = 10; //каждые сколько логов сохранять (для оптимизации)
    /// <summary>
    /// Seconds of Time.time between refreshes of the FPS text.
    /// </summary>
    private const float FPS_UPDATE_EVERY = 0.5f;

    [Header("Основные")]
    [SerializeField] private bool showOpenButton = true;
    /// <summary>
    /// Compared with Time.time, which is scaled time, so a time scale of 0 stops temporary logs
    /// from expiring.
    /// </summary>
    [SerializeField, Range(0, 20)] private float logLifetime = 5f;
    /// <summary>
    /// Empty lets every Unity message through; otherwise only messages containing this substring
    /// are kept. PrintMessage called directly is not filtered.
    /// </summary>
    [SerializeField] private string filter = string.Empty;

    [Header("Слушатели на переменные")]
    [Range(0, 5)] [SerializeField] private float updateVariableEvery = 0.2f;
    /// <summary>
    /// These three arrays are read once by InitModules; edits after Start do not add or remove
    /// modules.
    /// </summary>
    [SerializeField] public SystemVariableListener[] vSystems;
    [SerializeField] public VariableListener[] vListeners;
    [SerializeField] public ButtonAction[] vButtons;

    private Mode currentMode;
    /// <summary>
    /// True while the panel is hidden; PrintMessage then skips boxes and ChangeMode builds no
    /// temporary list.
    /// </summary>
    private bool hided;
    /// <summary>
    /// Mode that SetVisible(true) restores; as an enum it starts at TempLog.
    /// </summary>
    private Mode lastMode;

    private GameObject infoScrollView;
    private GameObject infoViewport;
    private GameObject infoContent;

    /// <summary>
    /// Every message in arrival order, loaded ones first; an entry's index is its identity and is
    /// what visibleLogs stores.
    /// </summary>
    private List<ConsoleText> textList;
    /// <summary>
    /// Indices into textList, oldest first, for entries that currently have a box;
    /// UpdateLogPositions stacks them in this order.
    /// </summary>
    private List<int> visibleLogs;
    /// <summary>
    /// Last normalized vertical scroll value reported by the log ScrollRect; 0 is the bottom.
    /// </summary>
    private float verticalLogPosition;
    private GameObject logScrollView;
    private GameObject logViewport;
    private GameObject logContent;
    private TextBoxPool textPool;

    /// <summary>
    /// All modules in the grid in creation order; UpdateVariableListeners refreshes each, and its
    /// count sizes the grid content.
    /// </summary>
    private List<Module> moduleList;
    /// <summary>
    /// Kept apart from moduleList so UpdateInfo can refresh them every frame and so InitModules can
    /// refuse a second one of each.
    /// </summary>
    private FPSModule fpsModule;
    private TimeScaleModule timeScaleModule;

    private GameObject openButton;
    /// <summary>
    /// With dragTimer, tracks taps on the open button: dragTimer counts down a 0.2 s window, and -1
    /// means no window is open.
    /// </summary>
    private bool firstTap;

    /// <summary>
    /// Starts at 0.1 so the first module refresh happens about 0.1 s after start rather than a full
    /// interval later.
    /// </summary>
    private float variableTimer = 0.1f;
    private float dragTimer = -1f;

    public static Console Instance
    {
        get
        {
            // Looks the component up in the scene once and caches it; if none exists the result is
            // null and the search repeats on the next access.
            if (_instance == null)
                _instance = FindObjectOfType<Console>();
            return _instance;
        }
    }

    private static Console _instance;

    /// <summary>
    /// Empty base so a module can hold any of the three configuration kinds in its single info
    /// field.
    /// </summary>
    [System.Serializable]
    public class Info
    {
    }

    [System.Serializable]
    public class SystemVariableListener : Info
    {
        public SystemVariableType type;
    }

    [System.Serializable]
    public class VariableListener : Info
    {
        /// <summary>
        /// Matched through reflection: className is passed to GetComponent(string) and variableName
        /// to Type.GetField, which finds only public fields.
        /// </summary>
        public string variableName;
        public string className;
        public VariableType type;
        public GameObject gameObject;
        /// <summary>
        /// Step for the plus and minus buttons; integer fields use its floor, so 0.5 gives a step
        /// of 0 and 2.9 a step of 2.
        /// </summary>
        public float editSensivity = 1;
    }
    [System.Serializable]
    public class ButtonAction : Info
    {
        public string buttonText;
        public UnityEngine.Events.UnityEvent action;
    }

    /// <summary>
    /// Base for every grid cell: go is the cell's root object (given a Text by each subclass), and
    /// UpdateValue is called by the refresh timer; the base version does nothing.
    /// </summary>
    [System.Serializable]
    private class Module
    {
        public Info info;
        public GameObject go;
        public virtual void UpdateValue()
        {
        }

        /// <summary>
        /// Reads the field through reflection on every call and formats it by the declared type.
        /// The cast must match the real field type: a boxed float read as Int throws
        /// InvalidCastException.
        /// </summary>
        protected string GetStringValueFromListener(VariableListener vl)
        {
            var value = string.Empty;
            object o = vl.gameObject.GetComponent(vl.className).GetType().GetField(vl.variableName).GetValue(vl.gameObject.GetComponent(vl.className));
            switch (vl.type)
            {
                case VariableType.Int:
                    value = ((int)o).ToString();
                    break;
                case VariableType.Float:
                    // Right-aligned in a width of 6 with two decimals, so 3.14159 becomes "
                    // 3.14".
                    value = string.Format("{0,6:F2}", (float)o);
                    break;
                case VariableType.String:
                    value = (string)o;
                    break;
                case VariableType.Bool:
                    // Writes lowercase "true"/"false" rather than bool.ToString's "True"/"False".
                    if ((bool)o) value = "true"; else { value = "false"; }
                    break;
            }
            return value;
        }

        /// <summary>
        /// Same reflection lookup as the string reader, cast to T; T must be the field's exact type
        /// for the unboxing cast to work.
        /// </summary>
        protected T GetValueFromListener<T>(VariableListener vl)
        {
            object o = vl.gameObject.GetComponent(vl.className).GetType().GetField(vl.variableName).GetValue(vl.gameObject.GetComponent(vl.className));
            return (T)o;
        }

        protected void SetValueFromListener<T>(VariableListener vl,T value)
        {
            // Writes the value back into the component's field; EditValue pairs this with
            // GetValueFromListener.
            vl.gameObject.GetComponent(vl.className).GetType().GetField(vl.variableName).SetValue(vl.gameObject.GetComponent(vl.className), value);
        }

    }
    [System.Serializable]
    private class TextModule : Module
    {
        public Text txt;
        /// <summary>
        /// Read-only watcher; InitModules uses it for String listeners, which have no edit buttons.
        /// </summary>
        public TextModule(Info _info, Vector2 cellSize)
        {
            go = new GameObject("Module");
            info = _info;
            txt = go.AddComponent<Text>();
            txt.font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
            txt.raycastTarget = false;
            txt.fontSize = 50;
            txt.alignment = TextAnchor.MiddleCenter;
            txt.resizeTextForBestFit = true;
            UpdateValue();
        }

        public override void UpdateValue()
        {
            var _info = (VariableListener)info;
            txt.text = _info.variableName + " = " + GetStringValueFromListener(_info);
        }
    }

    /// <summary>
    /// Watcher with two half-cell buttons laid over the label: increase anchored at the top-right,
    /// decrease at the top-left, so together they cover the cell.
    /// </summary>
    [System.Serializable]
    private class EditableModule : Module
    {
        public Text txt;

        public EditableModule(Info _info, Vector2 cellSize)
        {
            go = new GameObject("Module");
            info = _info;
            txt = go.AddComponent<Text>();
            txt.font = (Font) Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
            txt.raycastTarget = false;
            txt.fontSize = 50;
            txt.alignment = TextAnchor.MiddleCenter;
            txt.resizeTextForBestFit = true;

            var btnIncrease = new GameObject("btnIncrease");
            btnIncrease.transform.SetParent(go.transform);
            btnIncrease.AddComponent<Image>();
            btnIncrease.GetComponent<Image>().color = new Color(0,0.2f,0,0.3f);
            btnIncrease.GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x * 0.5f, cellSize.y);
            btnIncrease.GetComponent<RectTransform>().pivot = new Vector2(1, 1f);
            btnIncrease.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1f);
            btnIncrease.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1f);
            btnIncrease.AddComponent<Button>();
            // Each button calls EditValue on this module, so the closure keeps the module alive
            // for as long as the button exists.
            btnIncrease.GetComponent<Button>().onClick.AddListener(delegate {EditValue(true) ; });

            var btnDecrease = new GameObject("btnDecrease");
            btnDecrease.transform.SetParent(go.transform);
            btnDecrease.AddComponent<Image>();
            btnDecrease.GetComponent<Image>().color = new Color(0.2f, 0f, 0f, 0.3f);
            btnDecrease.GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x * 0.5f, cellSize.y);
            btnDecrease.GetComponent<RectTransform>().pivot = new Vector2(0, 1f);
            btnDecrease.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1f);
            btnDecrease.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1f);
            btnDecrease.AddComponent<Button>();
            btnDecrease.GetComponent<Button>().onClick.AddListener(delegate { EditValue(false); });

            UpdateValue();
        }

        public override void UpdateValue()
        {
            var _info = (VariableListener)info;
            txt.text = _info.variableName + " = " + GetStringValueFromListener(_info);
        }

        /// <summary>
        /// Reads the field, changes it and redraws at once instead of waiting for the timer. Int
        /// adds floor(editSensivity) times ±1; Float adds editSensivity exactly; Bool flips
        /// whichever button is pressed; String has no case and leaves the value as it was.
        /// </summary>
        public void EditValue(bool increase)
        {
            var _info = (VariableListener)info;
            switch (_info.type)
            {
                case VariableType.Int:
                    var value =GetValueFromListener<int>(_info);
                    SetValueFromListener<int>(_info, value + (Mathf.FloorToInt(_info.editSensivity) * (increase ? 1 : -1)));
                    break;
                case VariableType.Float:
                    var valueF = GetValueFromListener<float>(_info);
                    SetValueFromListener<float>(_info, valueF + (_info.editSensivity * (increase ? 1 : -1)));
                    break;
                case VariableType.Bool:
                    var valueB = GetValueFromListener<bool>(_info);
                    SetValueFromListener<bool>(_info,!valueB);
                    break;
            }
            UpdateValue();
        }
    }

    [System.Serializable]
    private class ButtonModule : Module
    {
        /// <summary>
        /// Label plus one button the full size of the cell; UpdateValue is not overridden, so the
        /// label never changes after construction.
        /// </summary>
        public ButtonModule(Info _info, Vector2 cellSize)
        {
            go = new GameObject("Module");
            info = _info;
            var txt = go.AddComponent<Text>();
            txt.font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
            txt.raycastTarget = false;
            txt.fontSize = 50;
            txt.alignment = TextAnchor.MiddleCenter;
            txt.resizeTextForBestFit = true;
            txt.text = ((ButtonAction)info).buttonText;

            var btn = new GameObject("btn");
            btn.transform.SetParent(go.transform);
            btn.AddComponent<Image>();
            btn.GetComponent<Image>().color = new Color(0, 0f, 0.2f, 0.3f);
            btn.GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x, cellSize.y);
            btn.GetComponent<RectTransform>().pivot = new Vector2(1, 1f);
            btn.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1f);
            btn.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1f);
            btn.AddComponent<Button>();
            btn.GetComponent<Button>().onClick.AddListener(delegate { InvokeAction(); });
        }

        public void InvokeAction()
        {
            ((ButtonAction)info).action.Invoke();
        }
    }

    [System.Serializable]
    private class FPSModule : Module
    {
        public Text txt;

        /// <summary>
        /// Smoothed frame time in seconds; starts at 0, so the first readout can show a very high
        /// fps.
        /// </summary>
        private float fpsDeltaTime = 0.0f;
        private float fpsUpdateTime = 0.0f;
        public FPSModule(Vector2 cellSize)
        {
            go = new GameObject("Module");
            txt = go.AddComponent<Text>();
            txt.font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
            txt.raycastTarget = false;
            txt.fontSize = 50;
            txt.alignment = TextAnchor.MiddleCenter;
            txt.resizeTextForBestFit = true;
            UpdateValue();
        }

        /// <summary>
        /// Each call moves the average 10% toward the latest unscaled frame time: from 0.016 with a
        /// 0.026 frame it becomes 0.017. The text changes only once Time.time reaches
        /// fpsUpdateTime, which then steps forward by 0.5 s, so a scaled-time pause also freezes
        /// the readout.
        /// </summary>
        public override void UpdateValue()
        {
            fpsDeltaTime += (Time.unscaledDeltaTime - fpsDeltaTime) * 0.1f;

            if (fpsUpdateTime <= Time.time)
            {
                fpsUpdateTime += FPS_UPDATE_EVERY;
                var msec = fpsDeltaTime * 1000.0f;
                var fps = 1.0f / fpsDeltaTime;
                // An average of 0.02 s prints as "20.0 ms (50 fps)".
                var text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
                txt.text = text;
            }
        }
    }

    /// <summary>
    /// Shows Time.timeScale with plus and minus buttons laid out the same way as EditableModule.
    /// </summary>
    [System.Serializable]
    private class TimeScaleModule : Module
    {
        public Text txt;
        public TimeScaleModule(Vector2 cellSize)
        {
            go = new GameObject("Module");
            txt = go.AddComponent<Text>();
            txt.font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
            txt.raycastTarget = false;
            txt.fontSize = 50;
            txt.alignment = TextAnchor.MiddleCenter;
            txt.resizeTextForBestFit = true;

            var btnIncrease = new GameObject("btnIncrease");
            btnIncrease.transform.SetParent(go.transform);
            btnIncrease.AddComponent<Image>();
            btnIncrease.GetComponent<Image>().color = new Color(0, 0.2f, 0, 0.3f);
            btnIncrease.GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x*0.5f, cellSize.y);
            btnIncrease.GetComponent<RectTransform>().pivot = new Vector2(1, 1f);
            btnIncrease.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1f);
            btnIncrease.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1f);
            btnIncrease.AddComponent<Button>();
            btnIncrease.GetComponent<Button>().onClick.AddListener(delegate { EditValue(true); });

            var btnDecrease = new GameObject("btnDecrease");
            btnDecrease.transform.SetParent(go.transform);
            btnDecrease.AddComponent<Image>();
            btnDecrease.GetComponent<Image>().color = new Color(0.2f, 0f, 0f, 0.3f);
            btnDecrease.GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize.x * 0.5f, cellSize.y);
            btnDecrease.GetComponent<RectTransform>().pivot = new Vector2(0, 1f);
            btnDecrease.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1f);
            btnDecrease.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1f);
            btnDecrease.AddComponent<Button>();
            btnDecrease.GetComponent<Button>().onClick.AddListener(delegate { EditValue(false); });

            UpdateValue();
        }
        public override void UpdateValue()
        {
            txt.text = string.Format("Timescale = {0:0.00}", Time.timeScale);

        }

        /// <summary>
        /// Steps by 0.5 and clamps to 0–100: 1 becomes 1.5 or 0.5, and pressing minus at 0 leaves
        /// it at 0.
        /// </summary>
        public void EditValue(bool increase)
        {
            var value = Time.timeScale + (0.5f * (increase ? 1 :-1));
            Time.timeScale = Mathf.Clamp(value, 0f, 100f);
            UpdateValue();
        }
    }

    private void Start()
    {
        // LoadLogs reads saved entries into textList and DeleteLogs then clears the saved keys, so
        // earlier logs survive only until the next SaveLogs overwrites the keys.
        visibleLogs = new List<int>();
        LoadLogs();
        DeleteLogs();
        InitInfoHolder();
        InitLogHolder();

        if (showOpenButton)
            InitOpenButton();

        // Building the TempLog view first and then hiding means the console starts hidden, with
        // lastMode recorded as TempLog.
        currentMode = Mode.TempLog;
        ChangeMode(currentMode);
        SetVisible(false);

        // Subscribed after setup, so messages logged during setup, such as InitModules'
        // duplicate-module errors, do not appear in the console.
        Application.logMessageReceived += HandleUnityLog;
    }

    private void OnDestroy()
    {
        // Application.logMessageReceived is static, so without this the destroyed component would
        // keep receiving messages.
        Application.logMessageReceived -= HandleUnityLog;
    }

    private void Update()
    {
        UpdateVariableListeners();
        UpdateLogs();
        UpdateInfo();

        if(showOpenButton)
            UpdateOpenButtonStuff();
    }

    private void UpdateOpenButtonStuff()
    {
        // Counts down the tap window in unscaled time; when it runs out the tap sequence starts
        // over.
        if (dragTimer > 0)
        {
            dragTimer -= Time.unscaledDeltaTime;
            if (dragTimer < 0)
            {
                firstTap = false;
                dragTimer = -1;
            }
        }
    }

    private void UpdateVariableListeners()
    {
        // Only counts while positive; on reaching 0 it restarts at updateVariableEvery and
        // refreshes every module, including the FPS and time-scale ones.
        if (variableTimer > 0)
        {
            variableTimer-=Time.unscaledDeltaTime;
            if (variableTimer <= 0)
            {
                variableTimer = updateVariableEvery;
                for (int i = 0; i < moduleList.Count; i++)
                {
                    moduleList[i].UpdateValue();
                }
            }
        }
    }

    private void UpdateLogs()
    {
        // Only the oldest visible entry is checked, and at most one entry is removed per frame;
        // since visibleLogs is ordered oldest first, entries expire in order.
        if (currentMode == Mode.TempLog)
        {
            // The second check guards the index before textList is read.
            if (visibleLogs.Count > 0 && textList.Count > visibleLogs[0])
            {
                if (Time.time - textList[visibleLogs[0]].bornTime > logLifetime)
                {
                    DeleteVisibleLog(0);
                    UpdateLogPositions();
                }
            }
        }
    }

    private void UpdateInfo()
    {
        // Called every frame so the FPS average gets one sample per frame.
        if (fpsModule != null) fpsModule.UpdateValue();
        if (timeScaleModule != null) timeScaleModule.UpdateValue();
    }

    private void OnOpenButtonDown(PointerEventData data)
    {
        // Three presses are needed: the first opens a 0.2 s window, the second within it sets
        // firstTap and opens a new window, and the third within that toggles visibility. A press
        // after a window runs out counts as a first press again.
        if (!firstTap && dragTimer < 0)
        {
            dragTimer = 0.2f;
        }
        else if (!firstTap)
        {
            firstTap = true;
            dragTimer = 0.2f;
        }
        else if (firstTap)
        {
            firstTap = false;
            dragTimer = -1;
            // Passing hided shows the panel when hidden and hides it when shown; the button is
            // only active while hidden, so in practice this shows the console.
            SetVisible(hided);
        }
    }

    private void InitOpenButton()
    {
        // A transparent box, a tenth of the screen in each direction, that still catches pointer
        // events because its Image remains a raycast target at zero alpha.
        openButton = new GameObject("OpenButton");
        openButton.AddComponent<RectTransform>();
        openButton.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * 0.1f, Screen.height * 0.1f);
        openButton.GetComponent<RectTransform>().pivot = new Vector2(1, 1f);
        openButton.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1f);
        openButton.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1f);
        openButton.AddComponent<Image>();
        openButton.GetComponent<Image>().color = new Color(0, 0, 0,0);

        openButton.AddComponent<EventTrigger>();
        EventTrigger.Entry downEntry = new EventTrigger.Entry();
        downEntry.eventID = EventTriggerType.PointerDown;
        downEntry.callback.AddListener((data) => { OnOpenButtonDown((PointerEventData)data); });
        openButton.GetComponent<EventTrigger>().triggers.Add(downEntry);

        openButton.transform.SetParent(transform);
        //Позиционируем кнопку чтобы она не скрылась за рекламным баннером
        openButton.transform.position = new Vector3(Screen.width,Screen.height*0.9f,0);
    }

    /// <summary>
    /// Stacks boxes top-down by the running row count: rows 1, 3, 2 are placed at y 0, -18 and -72,
    /// and the content becomes 6 × 18 = 108 tall. Entries without a box still take up their rows.
    /// </summary>
    private void UpdateLogPositions()
    {
        int iter = 0;
        for (int i = 0; i < visibleLogs.Count; i++)
        {
            if (textList[visibleLogs[i]].go != null)
                textList[visibleLogs[i]].go.transform.localPosition = new Vector3(0, -LOG_HEIGHT * iter, 0);
            iter += textList[visibleLogs[i]].rows;
        }

        if (currentMode == Mode.FullLog)
        {
            //in fulllog mode resize scroll to be 1/2 of screen
            var s = logContent.GetComponent<RectTransform>().sizeDelta;
            s.y = iter*LOG_HEIGHT;
            logContent.GetComponent<RectTransform>().sizeDelta = s;
            // In FullLog the view stays half the screen tall and scrolls; in TempLog it shrinks to
            // the text so the panel covers only what is shown.
            s.y = Screen.height/2;
            logScrollView.GetComponent<RectTransform>().sizeDelta = s;
            logViewport.GetComponent<RectTransform>().sizeDelta = s;
        }else if (currentMode == Mode.TempLog)
        {
            var s = logContent.GetComponent<RectTransform>().sizeDelta;
            s.y = iter * LOG_HEIGHT;
            logContent.GetComponent<RectTransform>().sizeDelta = s;
            logScrollView.GetComponent<RectTransform>().sizeDelta = s;
            logViewport.GetComponent<RectTransform>().sizeDelta = s;
        }

        // If the user was within 0.05 of the bottom, jump to the bottom so new messages stay in
        // view; scrolling higher stops this following.
        if (verticalLogPosition <= 0.05f)
        {
            logScrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
            verticalLogPosition = 0;
        }
    }

    /// <summary>
    /// Builds scroll view → masked viewport → content, anchored top-left and 90% of the screen
    /// wide; content height is later set by UpdateLogPositions. The text pool lives under the
    /// content.
    /// </summary>
    private void InitLogHolder()
    {
        logScrollView = new GameObject("Scroll Log View");
        logScrollView.AddComponent<RectTransform>();
        logScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * 0.9f, Screen.height/2);
        logScrollView.GetComponent<RectTransform>().pivot = new Vector2(0, 1f);
        logScrollView.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1f);
        logScrollView.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1f);
        logScrollView.AddComponent<ScrollRect>();
        logScrollView.GetComponent<ScrollRect>().horizontal = false;
        logScrollView.GetComponent<ScrollRect>().onValueChanged.AddListener(OnSliderMoveTo);

        logScrollView.AddComponent<Image>();
        logScrollView.GetComponent<Image>().raycastTarget = false;
        logScrollView.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.2f);

        logScrollView.transform.SetParent(transform);
        logScrollView.transform.position = new Vector3(0, Screen.height, 0);

        logViewport = new GameObject("Viewport");
        logViewport.AddComponent<RectTransform>();
        logViewport.GetComponent<RectTransform>().sizeDelta = new Vector2(logScrollView.GetComponent<RectTransform>().sizeDelta.x, logScrollView.GetComponent<RectTransform>().sizeDelta.y);
        logViewport.GetComponent<RectTransform>().pivot = new Vector2(0, 1f);
        logViewport.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1f);
        logViewport.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1f);

        // Mask needs a graphic, hence the near-transparent Image; ChangeMode toggles its
        // raycastTarget so FullLog can be scrolled while TempLog lets touches pass through.
        logViewport.AddComponent<Mask>();
        logViewport.AddComponent<Image>();
        logViewport.GetComponent<Image>().color = new Color(1, 1, 1, 0.01f);

        logViewport.transform.SetParent(logScrollView.transform);
        logViewport.transform.localPosition = new Vector3(0, 0, 0);

        logContent = new GameObject("Content");
        logContent.AddComponent<RectTransform>();
        logContent.GetComponent<RectTransform>().sizeDelta = new Vector2(logViewport.GetComponent<RectTransform>().sizeDelta.x, 0);
        logContent.GetComponent<RectTransform>().pivot = new Vector2(0, 1f);
        logContent.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1f);
        logContent.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1f);

        logContent.transform.SetParent(logViewport.transform);
        logContent.transform.localPosition = new Vector3(0, 0, 0);

        logScrollView.GetComponent<ScrollRect>().viewport = logViewport.GetComponent<RectTransform>();
        logScrollView.GetComponent<ScrollRect>().content = logContent.GetComponent<RectTransform>();

        textPool = new TextBoxPool(logContent);
    }

    private void OnSliderMoveTo(Vector2 t)
    {
        // Kept so UpdateLogPositions can tell whether the view was at the bottom.
        verticalLogPosition = t.y;
    }

    private void LoadLogs()
    {
        textList = new List<ConsoleText>();
        visibleLogs = new List<int>();
        // -1 means nothing was saved. Loaded entries get bornTime 0 and no box, which is how
        // ChangeMode leaves them out of TempLog, so they appear only in FullLog.
        var totalLogs = PlayerPrefs.GetInt("Console_logCount",-1);
        if(totalLogs < 0) return;

        for (int j = 0; j < totalLogs; j++)
        {
            textList.Add(CreateConsoleText(PlayerPrefs.GetString("Console_log" + j), (LogType) PlayerPrefs.GetInt("Console_type" + j), PlayerPrefs.GetInt("Console_rows" + j),null,0));
        }
    }

    private bool Filtering(string logString)
    {
        // Returns true when the message should be dropped.
        return (filter != string.Empty && !logString.Contains(filter));
    }

    private void HandleUnityLog(string logString, string stackTrace, LogType type)
    {
        if (Filtering(logString)) return;

        string customOutput = string.Empty;

        // In debug builds, tags the message with up to two stack frames: each of the first two
        // lines is split on '/' and ')' and, if that gives more than 3 pieces, the second-to-last
        // is kept. A line such as "A:B () (at Assets/Scripts/A.cs:12)" gives "A.cs:12".
        if (Debug.isDebugBuild)
        {
            customOutput += " // ";
            string[] logLines = stackTrace.Split('\n');
            for (int i = 0; i < 2 && i < logLines.Length; i++)
            {
                var f = logLines[i];
                string[] findNames = f.Split('/', ')');
                if (findNames.Length <= 3) continue;
                customOutput += findNames[findNames.Length - 2] + ", ";
            }
        }
        // Time is truncated to tenths, so 12.37 s prints as 12.3s.
        customOutput += "// time: " + (Mathf.Floor(Time.time * 10) / 10).ToString() + "s.";

        PrintMessage(logString + customOutput, type);
    }

    /// <summary>
    /// Sizes the box to the content width and rows × LOG_HEIGHT, and colors it by type: red for
    /// errors and exceptions, yellow for warnings and asserts, white otherwise, all at 0.7 alpha.
    /// </summary>
    private GameObject CreateTextBox(int rows, string text, LogType type)
    {
        var txt = textPool.GetObjectFromPool();
        txt.GetComponent<Text>().text = text;
        txt.GetComponent<RectTransform>().sizeDelta = new Vector2(logContent.GetComponent<RectTransform>().sizeDelta.x, LOG_HEIGHT * rows);
        var col = Color.white;
        if (type == LogType.Error || type == LogType.Exception)
        {
            col = Color.red;
        }
        else if (type == LogType.Warning || type == LogType.Assert)
        {
            col = Color.yellow;
        }
        else if (type == LogType.Log)
        {
            col = Color.white;
        }
        col.a = 0.7f;
        txt.GetComponent<Text>().color = col;
        txt.name = type.ToString() + "Log: " + text;

        return txt;
    }

    private ConsoleText CreateConsoleText(string text, LogType type, int rows, GameObject go, float bornTime)
    {
        return new ConsoleText()
        {
            bornTime = bornTime,
            text = text,
            type = type,
            rows = rows,
            go = go
        };
    }

    /// <summary>
    /// Builds the right-hand column, a tenth of the screen wide and half as tall, using the same
    /// scroll/viewport/content layout as the log panel. A GridLayoutGroup arranges modules in cells
    /// the full column width and a tenth of the screen tall.
    /// </summary>
    private void InitInfoHolder()
    {
        infoScrollView = new GameObject("Scroll Info View");
        infoScrollView.AddComponent<RectTransform>();
        infoScrollView.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width * 0.1f, Screen.height/2);
        infoScrollView.GetComponent<RectTransform>().pivot = new Vector2(0, 1f);
        infoScrollView.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1f);
        infoScrollView.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1f);
        infoScrollView.AddComponent<ScrollRect>();
        infoScrollView.GetComponent<ScrollRect>().horizontal = false;

        infoScrollView.AddComponent<Image>();
        infoScrollView.GetComponent<Image>().raycastTarget = false;
        infoScrollView.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.2f);

        infoScrollView.transform.SetParent(transform);
        infoScrollView.transform.position = new Vector3(Screen.width - infoScrollView.GetComponent<RectTransform>().sizeDelta.x, Screen.height, 0);

        infoViewport = new GameObject("Viewport");
        infoViewport.AddComponent<RectTransform>();
        infoViewport.GetComponent<RectTransform>().sizeDelta = new Vector2(infoScrollView.GetComponent<RectTransform>().sizeDelta.x, infoScrollView.GetComponent<RectTransform>().sizeDelta.y);
        infoViewport.GetComponent<RectTransform>().pivot = new Vector2(0, 1f);
        infoViewport.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1f);
        infoViewport.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1f);

        infoViewport.AddComponent<Mask>();
        infoViewport.AddComponent<Image>();
        infoViewport.GetComponent<Image>().color = new Color(1, 1, 1, 0.01f);

        infoViewport.transform.SetParent(infoScrollView.transform);
        infoViewport.transform.localPosition = new Vector3(0, 0, 0);

        infoContent = new GameObject("Content");
        infoContent.AddComponent<RectTransform>();
        infoContent.GetComponent<RectTransform>().sizeDelta = new Vector2(infoViewport.GetComponent<RectTransform>().sizeDelta.x, 0);
        infoContent.GetComponent<RectTransform>().pivot = new Vector2(0, 1f);
        infoContent.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1f);
        infoContent.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1f);

        infoContent.transform.SetParent(infoViewport.transform);
        infoContent.transform.localPosition = new Vector3(0, 0, 0);

        var cellSize = new Vector2(infoViewport.GetComponent<RectTransform>().sizeDelta.x, Screen.height*0.1f);
        infoContent.AddComponent<GridLayoutGroup>();
        infoContent.GetComponent<GridLayoutGroup>().cellSize = cellSize;

        infoScrollView.GetComponent<ScrollRect>().viewport = infoViewport.GetComponent<RectTransform>();
        infoScrollView.GetComponent<ScrollRect>().content = infoContent.GetComponent<RectTransform>();

        InitModules(cellSize);
    }

    /// <summary>
    /// Grid order is hide, change mode, system modules, variable listeners, then custom buttons;
    /// each module's object is parented into infoContent, where the grid lays it out.
    /// </summary>
    private void InitModules(Vector2 cellSize)
    {
        moduleList = new List<Module>();
        Module module;
        //hide button
        var buttonHide = new ButtonAction();
        buttonHide.buttonText = "Hide console";
        buttonHide.action = new UnityEngine.Events.UnityEvent();
        buttonHide.action.AddListener( ()=> { SetVisible(false); });
        module = new ButtonModule(buttonHide, cellSize);
        module.UpdateValue();
        module.go.transform.SetParent(infoContent.transform);
        moduleList.Add(module);

        //change mode
        var buttonChangeMode = new ButtonAction();
        buttonChangeMode.buttonText = "Change mode";
        buttonChangeMode.action = new UnityEngine.Events.UnityEvent();
        buttonChangeMode.action.AddListener(() =>
        {
            // Cycles the mode: TempLog goes to FullLog; from FullLog, min(2, 1) = 1 equals the
            // current mode, so it wraps back to TempLog.
            var c = (Mode)Mathf.Min((int) (currentMode + 1), (int) Mode.FullLog);
            if (currentMode == c) c = Mode.TempLog;
            ChangeMode(c);
        });
        module = new ButtonModule(buttonChangeMode, cellSize);
        module.UpdateValue();
        module.go.transform.SetParent(infoContent.transform);
        moduleList.Add(module);

        //fps and timescale
        for (int i = 0; i < vSystems.Length; i++)
        {
            switch (vSystems[i].type)
            {
                // Only TimeScale is matched; every other type, FPS included, builds the FPS
                // module.
                case SystemVariableType.TimeScale:
                {
                        if (timeScaleModule != null)
                        {
                            Debug.LogError("TimeScaleModule already exist");
                            // continue here skips to the next vSystems entry, so a duplicate adds
                            // no module.
                            continue;
                        }
                        timeScaleModule = new TimeScaleModule(cellSize);
                    module = timeScaleModule;
                    break;
                }
                default:
                {
                    if (fpsModule != null)
                    {
                        Debug.LogError("FPSModule already exist");
                        continue;
                    }
                    fpsModule = new FPSModule(cellSize);
                    module = fpsModule;
                    break;
                }
            }
            module.info = vSystems[i];
            module.UpdateValue();
            module.go.transform.SetParent(infoContent.transform);
            moduleList.Add(module);
        }

        //display variables
        for (int i = 0; i < vListeners.Length; i++)
        {
            // String fields get a read-only display; Int, Float and Bool get plus and minus
            // buttons.
            if (vListeners[i].type == VariableType.String)
            {
                module = new TextModule(vListeners[i], cellSize);
            }
            else
            {
                module = new EditableModule(vListeners[i], cellSize);
            }

            module.UpdateValue();
            module.go.transform.SetParent(infoContent.transform);
            moduleList.Add(module);
        }

        //buttons
        for (int i = 0; i < vButtons.Length; i++)
        {
            module = new ButtonModule(vButtons[i], cellSize);
            module.UpdateValue();
            module.go.transform.SetParent(infoContent.transform);
            moduleList.Add(module);
        }

        // Content is made tall enough for one cell per module so the column can scroll through all
        // of them.
        infoContent.GetComponent<RectTransform>().sizeDelta = new Vector2(infoViewport.GetComponent<RectTransform>().sizeDelta.x, (cellSize.y) * moduleList.Count);
    }

    /// <summary>
    /// ConsoleText is a struct, so the list returns a copy: the box is pooled, go is cleared on the
    /// copy and the copy is written back before the index leaves visibleLogs.
    /// </summary>
    private void DeleteVisibleLog(int num)
    {
        var t = textList[visibleLogs[num]];
        textPool.AddObjectToPool(t.go);
        t.go = null;
        textList[visibleLogs[num]] = t;
        visibleLogs.RemoveAt(num);
    }

    public void DeleteLogs()
    {
        // With no key, GetInt returns 0 and the loop does nothing.
        var totalLogs = PlayerPrefs.GetInt("Console_logCount");
        PlayerPrefs.DeleteKey("Console_logCount");
        for (int j = 0; j < totalLogs; j++)
        {
            PlayerPrefs.DeleteKey("Console_log" + j);
            PlayerPrefs.DeleteKey("Console_type" + j);
            PlayerPrefs.DeleteKey("Console_rows" + j);
        }
    }

    public void SaveLogs()
    {
        if (saveLogs)
        {
            // Keeps the newest LOG_SAVE_MAX entries under keys 0..n-1: with 130 entries, first is
            // 30, the count is 100 and key j holds textList[30 + j].
            int first = Mathf.Max(0, textList.Count - LOG_SAVE_MAX);
            PlayerPrefs.SetInt("Console_logCount", textList.Count - first);
            for (int j = textList.Count - 1 - first; j >= 0; j--)
            {
                PlayerPrefs.SetString("Console_log" + j, textList[first + j].text);
                PlayerPrefs.SetInt("Console_type" + j, (int)textList[first + j].type);
                PlayerPrefs.SetInt("Console_rows" + j, textList[first + j].rows);
            }
        }
    }

    /// <summary>
    /// Saves, returns every box to the pool, then rebuilds visibleLogs and boxes for the new mode
    /// and re-lays them out.
    /// </summary>
    public void ChangeMode(Mode mode)
    {
        currentMode = mode;
        if (hided) currentMode = Mode.TempLog;
        SaveLogs();

        while (0 < visibleLogs.Count)
        {
            DeleteVisibleLog(0);
        }

        switch (mode)
        {
            case Mode.TempLog:
                visibleLogs = new List<int>();
                if (!hided)
                {
                    // Walks from the newest entry back, skipping loaded entries (bornTime 0) and
                    // stopping at the first expired one; the list is then reversed so the oldest
                    // comes first. While hidden, the list stays empty.
                    for (int i = textList.Count - 1; i >= 0; i--)
                    {
                        if (textList[i].bornTime != 0)
                        {
                            if (textList[i].bornTime + logLifetime < Time.time)
                            {
                                break;
                            }
                            visibleLogs.Add(i);
                        }
                    }
                }

                visibleLogs.Reverse();

                for (int i = 0; i < visibleLogs.Count; i++)
                {
                    var t = textList[visibleLogs[i]];
                    t.go = CreateTextBox(textList[visibleLogs[i]].rows, textList[visibleLogs[i]].text,
                        textList[visibleLogs[i]].type);
                    t.go.transform.SetParent(logContent.transform);
                    textList[visibleLogs[i]] = t;
                }
                logViewport.GetComponent<Image>().raycastTarget = false;
                break;
            case Mode.FullLog:
                visibleLogs = new List<int>();
                // FullLog gives every entry a box, so the pool grows to the size of textList.
                for (int i = 0; i < textList.Count; i++)
                {
                    var t = textList[i];
                    t.go = CreateTextBox(textList[i].rows, textList[i].text, textList[i].type);
                    t.go.transform.SetParent(logContent.transform);
                    textList[i] = t;
                    visibleLogs.Add(i);
                }
                logViewport.GetComponent<Image>().raycastTarget = true;
                break;
        }
        currentMode = mode;
        UpdateLogPositions();
    }

    public void SetVisible(bool show)
    {
        // The info column is active and the open button inactive exactly when the console is
        // shown.
        infoScrollView.SetActive(show);
        hided = !show;
        if (openButton != null)
            openButton.SetActive(hided);
        if (hided)
        {
            // Hiding remembers the current mode and drops to TempLog; showing restores it.
            lastMode = currentMode;
            ChangeMode(Mode.TempLog);
        }
        else
        {
            ChangeMode(lastMode);
        }
        UpdateLogPositions();
    }

    public void PrintMessage(string text)
    {
        PrintMessage(text, LogType.Log);
    }

    public void PrintMessage(string text, LogType type)
    {
        // A filtered message is not stored at all, so FullLog will not show it later either.
        if (writeOnlyError && type != LogType.Exception && type != LogType.Error) return;

        // Row count is the number of '\n' plus one, so "a\nb" takes two rows.
        var rows = text.Split('\n').Length;
        GameObject txt = null;
        if (!hided || (writeErrorsWhileHidden && (type == LogType.Exception || type == LogType.Error)))
        {
            txt = CreateTextBox(rows, text, type);
            txt.transform.SetParent(logContent.transform);
            // textList.Count before the Add below is the index the new entry will get.
            visibleLogs.Add(textList.Count);
        }
        textList.Add(CreateConsoleText(text, type, rows, txt, Time.time));

        if (textList.Count%LOG_SAVE_EVERY == 0)
        {
            SaveLogs();
        }
        UpdateLogPositions();
    }

    //Для экономии памяти создадим пул объектов и будем переиспользовать их
    private class TextBoxPool
    {
        /// <summary>
        /// The holder object parented under the log content, and the inactive boxes waiting for
        /// reuse.
        /// </summary>
        private GameObject parent;
        private List<GameObject> pool;
        private int count;


        public TextBoxPool(GameObject p)
        {
            parent = new GameObject("pool");
            parent.transform.SetParent(p.transform);
            parent.transform.localPosition = Vector3.zero;
            pool = new List<GameObject>();
        }

        /// <summary>
        /// Null is ignored; a box is renamed, deactivated and moved under the holder until it is
        /// handed out again.
        /// </summary>
        public void AddObjectToPool(GameObject obj)
        {
            if (obj != null)
            {
                PutItemToPool(obj);
                obj.SetActive(false);
                obj.transform.SetParent(parent.transform);
            }
        }

        /// <summary>
        /// Hands out the most recently returned box first; when none are left it creates
        /// LOG_SAVE_EVERY new boxes and calls itself once to take one of them.
        /// </summary>
        public GameObject GetObjectFromPool()
        {
            GameObject go = null;
            //get object or create new if there are no one in pool
            if (pool.Count > 0)
            {
                go = pool[pool.Count-1];
                pool.RemoveAt(pool.Count-1);
            }
            else
            {
                for (int i=0;i<LOG_SAVE_EVERY;i++)
                {
                    go = NewTextBox();
                    PutItemToPool(go);
                }
                go = GetObjectFromPool();
            }
            //active it
            go.SetActive(true);
            return go;
        }

        private void PutItemToPool(GameObject obj)
        {
            obj.name = "obj";
            pool.Add(obj);
        }

        /// <summary>
        /// New boxes use best-fit text capped at size 16 with a black outline, and start inactive
        /// under the holder.
        /// </summary>
        public GameObject NewTextBox()
        {
            var font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
            var txt = new GameObject("obj");
            txt.AddComponent<Text>();
            txt.GetComponent<Text>().font = font;
            txt.GetComponent<Text>().raycastTarget = false;
            txt.GetComponent<Text>().resizeTextForBestFit = true;
            txt.GetComponent<Text>().fontSize = 16;
            txt.GetComponent<Text>().resizeTextMaxSize = 16;
            txt.GetComponent<Text>().lineSpacing = 0.8f;
            if (!txt.GetComponent<RectTransform>())
                txt.AddComponent<RectTransform>();
            txt.GetComponent<RectTransform>().pivot = new Vector2(0, 1f);
            txt.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1f);
            txt.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1f);
            txt.AddComponent<Outline>();
            txt.GetComponent<Outline>().effectColor = Color.black;
            txt.GetComponent<Outline>().effectDistance = new Vector2(1, -1);
            txt.transform.SetParent(parent.transform);
            txt.SetActive(false);
            return txt;
        }
    }

    /// <summary>
    /// A value type: reading it from textList gives a copy, so any change must be written back by
    /// index.
    /// </summary>
    private struct ConsoleText
    {
        public float bornTime;
        public string text;
        public LogType type;
        public GameObject go;
        public int rows;
    }

    /// <summary>
    /// TempLog shows only recent messages created in this session; FullLog shows every entry,
    /// loaded ones included.
    /// </summary>
    public enum Mode
    {
        TempLog,
        FullLog
    }


    public enum SystemVariableType
    {
        FPS,
        TimeScale
    }

    /// <summary>
    /// String builds a read-only TextModule; the others build an EditableModule.
    /// </summary>
    public enum VariableType
    {
        Int,
        Float,
        String,
        Bool
    }
}
