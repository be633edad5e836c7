/*
 * Hosts a menu view and four calculator views, each a serializable nested subclass of View
 * configured in the Inspector and held in a field of this component. Start calls DoInit on every
 * view, which stores this component as the parent and runs that view's Init, where it wires button
 * and field listeners. Moving between views or screens uses DOTween slides of 720 local units over
 * 0.2 seconds. Every calculator handler ignores its argument and re-reads all of its inputs, so
 * any single change refreshes every result. State is shared in two places: procentKosztowPlacy is
 * set by the menu and read by Calc2, and Calc1's second screen reads numbers stored by its first
 * screen's handler.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CalculatorsView : MonoBehaviour
{

    /// <summary>
    /// Base for every view: a container panel plus Init, Show and Hide hooks that subclasses
    /// override. Callers use the public DoInit, DoShow and DoHide, which do the shared work and
    /// then invoke the hook.
    /// </summary>
    [System.Serializable]
    public class View
    {
        public RectTransform container; // Panel

        /// <summary>
        /// Set by DoInit and used by subclasses to reach sibling views and procentKosztowPlacy; it
        /// is null until DoInit runs, so no listener that reads it may fire before Start.
        /// </summary>
        protected CalculatorsView parent;

        // Callback to handle initialization of logic/controls within this view.
        protected virtual void Init() { }

        /// <summary>
        /// The parent is assigned before Init runs, because Init's listeners capture this view and
        /// read parent when they fire.
        /// </summary>
        public void DoInit(CalculatorsView parent)
        {
            this.parent = parent;
            Init();
        }

        // Callback to handle displaying this view, invoked when the view is shown.
        protected virtual void Show() { }

        public void DoShow()
        {
            // The container is activated before the Show hook runs, so Show works on an active
            // hierarchy.
            container.gameObject.SetActive(true);
            Show();
        }

        // Callback to handle hiding this view, invoked when the view is hidden.
        protected virtual void Hide() { }

        public void DoHide()
        {
            container.gameObject.SetActive(false);
            Hide();
        }

        // Handles switching between views, e.g. from the calculator menu to a calculator.
        protected void SwitchView(View hide, View show, bool moveToRight = false)
        {
            // The outgoing container slides 720 units left, or right when moveToRight is true. Its
            // DoHide runs only when the 0.2 second tween completes, so the view stays visible
            // during the slide.
            hide.container.transform.DOLocalMove(Vector3.left * 720.0f * (moveToRight ? -1.0f : 1.0f), 0.2f)
                .SetEase(Ease.InOutCirc)
                .onComplete += () =>
                {
                    hide.DoHide();
                    // Resetting to zero after hiding means the next DoShow starts from a centred
                    // container, and SwitchView then places it off-screen itself.
                    hide.container.transform.localPosition = Vector3.zero;
                };

            // The incoming view is activated and its Show hook runs immediately, before the
            // outgoing tween ends.
            show.DoShow();
            // The incoming view starts on the side opposite the outgoing direction. With
            // moveToRight false it starts at +720 and moves to 0 while the old view moves to -720;
            // with true, both signs flip.
            show.container.localPosition = Vector3.right * 720.0f * (moveToRight ? -1.0f : 1.0f);
            show.container.transform.DOLocalMove(Vector3.zero, 0.2f)
                .SetEase(Ease.InOutCirc);
        }

        // Handles switching between screens of this view, e.g. from the initial screen to a results screen.
        protected void SwitchScreen(RectTransform hide, RectTransform show, bool moveToRight = false)
        {
            Debug.Log("Switching screen");
            // Same slide as SwitchView, but it toggles RectTransforms inside one view with
            // SetActive directly, so no Show or Hide hook runs for screens.
            hide.transform.DOLocalMove(Vector3.left * 720.0f * (moveToRight ? -1.0f : 1.0f), 0.2f)
                .SetEase(Ease.InOutCirc)
                .onComplete += () =>
                {
                    hide.gameObject.SetActive(false);
                    hide.transform.localPosition = Vector3.zero;
                };

            show.gameObject.SetActive(true);
            show.transform.localPosition = Vector3.right * 720.0f * (moveToRight ? -1.0f : 1.0f);
            show.transform.DOLocalMove(Vector3.zero, 0.2f)
                .SetEase(Ease.InOutCirc);
        }

        // Validates the input in the input fields to only allow certain characters.
        protected char ValidateInputField(string input, int charIdx, char addedChar)
        {
            // Assigned to InputField.onValidateInput, which calls it for each typed character;
            // returning '\0' makes the field drop the character. Digits always pass.
            if (addedChar >= '0' && addedChar <= '9') return addedChar;
            // At most one decimal point is allowed, and a typed comma becomes '.' under the same
            // rule. For "12.5", both '.' and ',' are rejected.
            if (addedChar == '.' && !input.Contains(".")) return addedChar;
            if (addedChar == ',' && !input.Contains(".")) return '.';
            // A minus sign is accepted only at index 0 and only when the text has none yet, so
            // "-3" is possible but "3-" is not.
            if (addedChar == '-' && charIdx == 0 && !input.Contains("-")) return '-';

            return '\0';
        }
    }

    /// <summary>
    /// Menu view. Each calculator button slides to its calculator, and each info button shows a
    /// TextArea string through Popup.
    /// </summary>
    [System.Serializable]
    public class View0 : View
    {
        public Button Calc0Button;
        public Button Calc1Button;
        public Button Calc2AButton;
        public Button Calc2BButton;
        public Button Calc3Button;
        public Button BackButton;

        [TextArea]
        public string Calc1Info;
        [TextArea]
        public string Calc2AInfo;
        [TextArea]
        public string Calc2BInfo;
        [TextArea]
        public string Calc3Info;

        public Button Calc1InfoButton;
        public Button Calc2AInfoButton;
        public Button Calc2BInfoButton;
        public Button Calc3InfoButton;

        protected override void Init()
        {
            Calc0Button.onClick.AddListener(() =>
            {
                SwitchView(this, parent.Calc0_WplatyNaPFRON, false);
            });
            Calc1Button.onClick.AddListener(() =>
            {
                SwitchView(this, parent.Calc1_WplatyObowiazkowe, false);
            });
            // Calc2A and Calc2B open the same Calc2 view and differ only in the
            // procentKosztowPlacy they store first (0.75 or 0.9). Calc2 reads that value when it
            // recalculates, so it must be set before the switch.
            Calc2AButton.onClick.AddListener(() =>
            {
                parent.procentKosztowPlacy = 0.75f;
                SwitchView(this, parent.Calc2_KosztPracownika, false);
            });
            Calc2BButton.onClick.AddListener(() =>
            {
                parent.procentKosztowPlacy = 0.9f;
                SwitchView(this, parent.Calc2_KosztPracownika, false);
            });
            Calc3Button.onClick.AddListener(() =>
            {
                SwitchView(this, parent.Calc3_ZwrotKosztowDostosowania, false);
            });
            BackButton.onClick.AddListener(() =>
            {
                // The back button leaves through SceneLoader.LoadScene(1) instead of switching
                // views.
                SceneLoader.LoadScene(1);
            });

            Calc1InfoButton.onClick.AddListener(() => { Popup.DisplayMessage(Calc1Info, null, Popup.PopupButton.Ok); });
            Calc2AInfoButton.onClick.AddListener(() => { Popup.DisplayMessage(Calc2AInfo, null, Popup.PopupButton.Ok); });
            Calc2BInfoButton.onClick.AddListener(() => { Popup.DisplayMessage(Calc2BInfo, null, Popup.PopupButton.Ok); });
            Calc3InfoButton.onClick.AddListener(() => { Popup.DisplayMessage(Calc3Info, null, Popup.PopupButton.Ok); });
        }

        protected override void Show() { }

        protected override void Hide() { }
    }

    public View0 View0_WybierzKalkulator;

    /// <summary>
    /// Single-screen calculator with four numeric inputs and six read-only results, recomputed in
    /// full on every change to any of the four fields.
    /// </summary>
    [System.Serializable]
    public class Calc0 : View
    {
        public InputField Field0_Input;
        public InputField Field1_Input;
        public InputField Field2_Input;
        public InputField Field3_Input;
        public Text MoneyGoingToPFRON_Text;
        public Text EmplymentRate_Text;
        public Text RequiredNumberOfON_Text;
        public Text RequiredNumberOfJobs_Text;
        public Text MaximumDiscount_Text;
        public Text EstimatedAnnualMoneyGoingToPFRON_Text;
        public Button PrevBtn;
        public Button NextBtn;

        protected override void Init()
        {
            // PrevBtn and NextBtn both slide back to the menu, with the same moveToRight
            // direction.
            PrevBtn.onClick.AddListener(() =>
            {
                SwitchView(this, parent.View0_WybierzKalkulator, true);
            });
            NextBtn.onClick.AddListener(() =>
            {
                SwitchView(this, parent.View0_WybierzKalkulator, true);
            });
            Field0_Input.onValueChanged.AddListener(OnValueChanged);
            Field1_Input.onValueChanged.AddListener(OnValueChanged);
            Field2_Input.onValueChanged.AddListener(OnValueChanged);
            Field3_Input.onValueChanged.AddListener(OnValueChanged);
        }
        /// <summary>
        /// Reads all four fields on every call, so the passed value is unused. Example: Field0
        /// 5000, Field1 100, Field2 2, Field3 0 gives D4 6, C4 4, N7 2032.5, N9 8130, N4 0.02 shown
        /// as 2%, N6 6097.5 and N10 97560.
        /// </summary>
        private void OnValueChanged(string value)
        {
            float N5 = MathUtils.ParseFloat(Field0_Input.text, 0f);
            float D5 = MathUtils.ParseFloat(Field1_Input.text, 0f);
            // D4 is 6% of the Field1 value, and C4 subtracts Field2 from it. C4 can go negative
            // when Field2 exceeds D4, because nothing clamps it.
            float D4 = D5 * 0.06f;
            float C5 = MathUtils.ParseFloat(Field2_Input.text, 0f);
            float C4 = D4 - C5;
            float N8 = MathUtils.ParseFloat(Field3_Input.text, 0f);
            float N7 = N5 * 0.4065f;
            // N9 scales N7 by C4 and then subtracts the Field3 amount. N10 multiplies the result
            // by 12.
            float N9 = N7 * C4 - N8;
            // N4 is the ratio of Field2 to Field1. It is multiplied by 100 for display with one
            // decimal.
            float N4 = C5 / D5;
            float N6 = 0.5f * D4 * N7;
            float N10 = N9 * 12.0f;

            MoneyGoingToPFRON_Text.text = MathUtils.Round(N9, 2).ToString() + " PLN";
            EmplymentRate_Text.text = MathUtils.Round(N4 * 100.0f, 1).ToString() + "%";
            // D4 and C4 are shown unrounded, unlike the money and percentage outputs.
            RequiredNumberOfON_Text.text = D4.ToString();
            RequiredNumberOfJobs_Text.text = C4.ToString();
            MaximumDiscount_Text.text = MathUtils.Round(N6, 2).ToString() + " PLN";
            EstimatedAnnualMoneyGoingToPFRON_Text.text = MathUtils.Round(N10, 2).ToString() + " PLN";
        }
        protected override void Show() { }

        protected override void Hide() { }
    }

    public Calc0 Calc0_WplatyNaPFRON;

    /// <summary>
    /// Two-screen calculator. Screen0 stores C5, C6, C11, C12, C13 and C17 in fields, and Screen1's
    /// handler combines them with its own inputs. PrevBtn and NextBtn move between the screens.
    /// </summary>
    [System.Serializable]
    public class Calc1 : View
    {
        [TextArea]
        public string listaSchorzenSzczegolnych;

        [Header("Screen0")]
        public RectTransform Screen0;
        public InputField Screen0_Field0; // planowanaLiczbaPracownikow;
        public InputField Screen0_Field1; // liczbaZatrudnionychPracownikowRowne15EtatowInne;
        public InputField Screen0_Field2; // liczbaZatrudnionychKobiet;
        public InputField Screen0_Field3; // liczbaZatrudnionychMlodoWiekiemKobiet;
        public InputField Screen0_Field4; // liczbaZatrudnionychStarszychWiekiem;
        public InputField Screen0_Field5; // liczbaPracownikowWglobieZaklady15Etatow;
        public InputField Screen0_Field6; // pracownicyNaUmowyOSaisonieWyrownaniaZatrudnienia;
        public InputField Screen0_Field7; // pracownicyZespolowywRozumieniuKspWyrownanieZatrudnienia;
        public InputField Screen0_Field8; // dostosowanePracowniskaONaPolA;
        public Button Screen0_ListaSchorzenBtn;
        public Text Screen0_Result0; // requiredNumberOfONRowne6PercentPlanowanegoZatrudnienia
        public Text Screen0_Result1; // wplataNaPfron

        [Header("Screen1")]
        public RectTransform Screen1;
        public InputField Screen1_Field0; // zatrudNowychPracownikowNiepelnosprawnychOppOdUsplO;
        public InputField Screen1_Field1; // nowoUtworzoneStanowiskaPracyNiepelnosprawnych;
        public InputField Screen1_Field2; // zmienionaNazwaIStanowiskoPracyNiepelnosprawnych;
        public InputField Screen1_Field3; // Planowane1;
        public InputField Screen1_Field4; // zwiekszonaWymiarEtatuNiepelnosprawnychPracownikow;
        public InputField Screen1_Field5; // Planowane2;
        public InputField Screen1_Field6; // planowaneNadzwyczajneWyrownanieZatrudnienia;
        public Button Screen1_ListaSchorzenBtn;
        public Text Screen1_Result0; // dostosowaneStanowiskaPracyDoPotrzebNiepelnosprawnych
        public Text Screen1_Result1; // requiredNumberOfON
        public Text Screen1_Result2; // wplataNaPfronPoUwzglednieniu1OPP

        [Header("Buttons")]
        public Button PrevBtn;
        public Button NextBtn;

        /// <summary>
        /// Index of the visible screen, 0 or 1. The view is only left from screen 0, so it is back
        /// at 0 when the view is opened again.
        /// </summary>
        private int currentScreen;

        /// <summary>
        /// Values produced by Screen0_OnValueChanged and read by Screen1_OnValueChanged; Screen1's
        /// results are stale until Screen0's handler has run with the current inputs.
        /// </summary>
        private float C5, C6, C11, C12, C13, C17;

        protected override void Init()
        {
            Screen0_ListaSchorzenBtn.onClick.AddListener(() => { Popup.DisplayMessage(listaSchorzenSzczegolnych, null, Popup.PopupButton.Ok); });
            Screen1_ListaSchorzenBtn.onClick.AddListener(() => { Popup.DisplayMessage(listaSchorzenSzczegolnych, null, Popup.PopupButton.Ok); });
            PrevBtn.onClick.AddListener(OnClick_Prev);
            NextBtn.onClick.AddListener(OnClick_Next);

            // Every Screen0 field, including Field1, which this handler overwrites, triggers the
            // same full recalculation.
            Screen0_Field0.onValueChanged.AddListener(Screen0_OnValueChanged);
            Screen0_Field1.onValueChanged.AddListener(Screen0_OnValueChanged);
            Screen0_Field2.onValueChanged.AddListener(Screen0_OnValueChanged);
            Screen0_Field3.onValueChanged.AddListener(Screen0_OnValueChanged);
            Screen0_Field4.onValueChanged.AddListener(Screen0_OnValueChanged);
            Screen0_Field5.onValueChanged.AddListener(Screen0_OnValueChanged);
            Screen0_Field6.onValueChanged.AddListener(Screen0_OnValueChanged);
            Screen0_Field7.onValueChanged.AddListener(Screen0_OnValueChanged);
            Screen0_Field8.onValueChanged.AddListener(Screen0_OnValueChanged);

            Screen0_Field0.onValidateInput = ValidateInputField;
            Screen0_Field1.onValidateInput = ValidateInputField;
            Screen0_Field2.onValidateInput = ValidateInputField;
            Screen0_Field3.onValidateInput = ValidateInputField;
            Screen0_Field4.onValidateInput = ValidateInputField;
            Screen0_Field5.onValidateInput = ValidateInputField;
            Screen0_Field6.onValidateInput = ValidateInputField;
            Screen0_Field7.onValidateInput = ValidateInputField;
            Screen0_Field8.onValidateInput = ValidateInputField;

            Screen1_Field0.onValueChanged.AddListener(Screen1_OnValueChanged);
            Screen1_Field1.onValueChanged.AddListener(Screen1_OnValueChanged);
            Screen1_Field2.onValueChanged.AddListener(Screen1_OnValueChanged);
            Screen1_Field3.onValueChanged.AddListener(Screen1_OnValueChanged);
            Screen1_Field4.onValueChanged.AddListener(Screen1_OnValueChanged);
            Screen1_Field5.onValueChanged.AddListener(Screen1_OnValueChanged);
            Screen1_Field6.onValueChanged.AddListener(Screen1_OnValueChanged);

            Screen1_Field0.onValidateInput = ValidateInputField;
            Screen1_Field1.onValidateInput = ValidateInputField;
            Screen1_Field2.onValidateInput = ValidateInputField;
            Screen1_Field3.onValidateInput = ValidateInputField;
            Screen1_Field4.onValidateInput = ValidateInputField;
            Screen1_Field5.onValidateInput = ValidateInputField;
            Screen1_Field6.onValidateInput = ValidateInputField;
        }

        private void OnClick_Prev()
        {
            if (currentScreen == 1)
            {
                // Returning from screen 1 slides right and shows NextBtn again, since a next
                // screen exists from screen 0.
                SwitchScreen(Screen1, Screen0, moveToRight: true);
                NextBtn.gameObject.SetActive(true);
                currentScreen = 0;
            }
            // Wychodzimy z view
            else if (currentScreen == 0)
            {
                // On screen 0, Prev leaves the calculator for the menu.
                SwitchView(this, parent.View0_WybierzKalkulator, true);
            }
        }

        private void OnClick_Next()
        {
            if (currentScreen == 0)
            {
                SwitchScreen(Screen0, Screen1, moveToRight: false);
                // NextBtn is hidden on screen 1 because there is no further screen; the
                // currentScreen check keeps a second click from doing anything.
                NextBtn.gameObject.SetActive(false);
                currentScreen = 1;
            }
        }

        private void Screen0_OnValueChanged(string value)
        {
            C5 = MathUtils.ParseFloat(Screen0_Field0.text, 0f); //planowanaLiczbaPracownikow
            float C7 = MathUtils.ParseFloat(Screen0_Field2.text, 0f); //liczbaZatrudnionychKobiet
            float C8 = MathUtils.ParseFloat(Screen0_Field3.text, 0f); //liczbaZatrudnionychMlodoWiekiemKobiet
            float C9 = MathUtils.ParseFloat(Screen0_Field4.text, 0f); //liczbaZatrudnionychStarszychWiekiem
            C11 = MathUtils.ParseFloat(Screen0_Field6.text, 0f); //pracownicyNaUmowyOSaisonieWyrownaniaZatrudnienia
            C12 = MathUtils.ParseFloat(Screen0_Field7.text, 0f); //pracownicyZespolowywRozumieniuKspWyrownanieZatrudnienia
            C13 = MathUtils.ParseFloat(Screen0_Field8.text, 0f); //dostosowanePracowniskaONaPolA

            // C6 sums the typed counts C7, C8 and C9 together with C11 and C12.
            C6 = C7 + C8 + C9 + C11 + C12;
            Screen0_Field1.text = C6.ToString();

            // C11 and C12 count once inside C6 and again with weights 2 and 3, so each unit lowers
            // C14 by 3 or 4. Example: C5 100, C7 1 and the rest 0 give C6 1 and C14 = max(6 - 1,
            // 0) = 5; C14 never drops below 0.
            float C14 = Mathf.Max(0.06f * C5 - (3.0f * C12 + 2.0f * C11 + C6), 0.0f);
            // With C14 5 and C13 5000, C17 is 0.4065 × 5 × 5000 = 10162.5. It is stored for
            // Screen1's difference.
            C17 = 0.4065f * C14 * C13;

            Screen0_Result0.text = MathUtils.Round(C14, 2).ToString();
            Screen0_Result1.text = MathUtils.Round(C17, 2).ToString() + " PLN";
        }

        /// <summary>
        /// Screen1_Field3 is not read, and Screen1_Field6 is overwritten with the sum C20.
        /// </summary>
        private void Screen1_OnValueChanged(string value)
        {
            float C16 = MathUtils.ParseFloat(Screen1_Field0.text, 0f); //zatrudNowychPracownikowNiepelnosprawnychOppOdUsplO
            float C18 = MathUtils.ParseFloat(Screen1_Field1.text, 0f); //nowoUtworzoneStanowiskaPracyNiepelnosprawnych
            float C19 = MathUtils.ParseFloat(Screen1_Field2.text, 0f); //zmienionaNazwaIStanowiskoPracyNiepelnosprawnych
            float C21 = MathUtils.ParseFloat(Screen1_Field4.text, 0f); //zwiekszonaWymiarEtatuNiepelnosprawnychPracownikow
            float C22 = MathUtils.ParseFloat(Screen1_Field5.text, 0f); //Planowane2

            float C20 = C16 + C18 + C19 + C21 + C22;
            Screen1_Field6.text = C20.ToString();

            // The screen 1 additions are merged into Screen0's values: total staff C23, counted
            // people C26, and the two weighted groups C24 and C25.
            float C23 = C5 + C20;
            float C26 = C20 + C6;
            float C24 = C11 + C21;
            float C25 = C22 + C12;
            // Same clamped formula as C14, applied to the merged totals. Example: C5 100, C6 1,
            // C16 2 and the other inputs 0 give C23 102, C26 3 and C27 = 6.12 - 3 = 3.12.
            float C27 = Mathf.Max((0.06f * C23) - (3.0f * C25 + 2.0f * C24 + C26), 0.0f);
            float C28 = 0.4065f * C27 * C13;
            // C31 is the screen 0 amount minus the new one. Continuing the example with C13 5000:
            // C28 is 6341.4 and C31 is 10162.5 - 6341.4 = 3821.1.
            float C31 = C17 - C28;

            Screen1_Result0.text = MathUtils.Round(C27, 2).ToString();
            Screen1_Result1.text = MathUtils.Round(C28, 2).ToString() + " PLN";
            Screen1_Result2.text = MathUtils.Round(C31, 2).ToString() + " PLN";
        }

        protected override void Show()
        {
            // Screen0's handler must run first because Screen1's handler reads the C fields it
            // stores.
            Screen0_OnValueChanged("");
            Screen1_OnValueChanged("");
        }

        protected override void Hide() { }
    }

    public Calc1 Calc1_WplatyObowiazkowe;

    /// <summary>
    /// Calculator driven by a dropdown and three numeric fields. Its cap on FP also depends on
    /// procentKosztowPlacy, which the menu button used to open it has set.
    /// </summary>
    [System.Serializable]
    public class Calc2 : View
    {
        public Dropdown Field0;
        public InputField Field1;
        public InputField Field2;
        public InputField Field3;
        public Text Result0;
        public Text Result1;
        public Text Result2;
        public Button PrevBtn;

        protected override void Init()
        {
            PrevBtn.onClick.AddListener(() =>
            {
                SwitchView(this, parent.View0_WybierzKalkulator, true);
            });
            // The dropdown event carries an int, so it is wrapped to call the string handler,
            // which ignores its argument anyway.
            Field0.onValueChanged.AddListener((_) =>
            {
                OnValueChanged("");
            });
            Field1.onValueChanged.AddListener(OnValueChanged);
            Field2.onValueChanged.AddListener(OnValueChanged);
            Field3.onValueChanged.AddListener(OnValueChanged);

            Field1.onValidateInput = ValidateInputField;
            Field2.onValidateInput = ValidateInputField;
            Field3.onValidateInput = ValidateInputField;
        }
        private void OnValueChanged(string value)
        {
            float n1 = MathUtils.ParseFloat(Field1.text, 0f);
            // The Field2 entry is a percentage, turned into a fraction here: 1.67 becomes 0.0167.
            float n2 = MathUtils.ParseFloat(Field2.text, 0f) / 100.0f;
            float n3 = MathUtils.ParseFloat(Field3.text, 0f);

            // Dropdown indexes 0 to 5 scale Field3 by a fixed amount; any other index leaves n3 at
            // the typed number.
            switch (Field0.value)
            {
                case 0: n3 *= 450; break;
                case 1: n3 *= 1125; break;
                case 2: n3 *= 1800; break;
                case 3: n3 *= 1050; break;
                case 4: n3 *= 1725; break;
                case 5: n3 *= 2400; break;
            }

            // https://www.gov.pl/web/rodzina/kalkulator-kosztow-pracodawcy-zatrudniajacego-pracownika-na-podstawie-umowy-o-prace2
            // obliczanie końcowej składki na ubezpieczenie społeczne na podstawie wartości należności głównej
            float emerytalneRentowe = n1 * 0.0976f; // składka na ubezpieczenie emerytalne
            float rentowe = n1 * 0.065f; // składka na ubezpieczenie rentowe
            float wypadkowe = n1 * n2; // skład na ubezpieczenie wypadkowe
            float chorobowe = n1 * 0.0245f; // składka na ubezpieczenie chorobowe
            float funduszPracy = n1 * 0.001f; // składka na Fundusz Pracy

            // With n1 5000 and n2 0.0167, the rates total 0.2048, so ZUS is 1024 and
            // podstawaOblicaniaFP is 6024.
            float ZUS = emerytalneRentowe + rentowe + wypadkowe + chorobowe + funduszPracy;
            float podstawaOblicaniaFP = n1 + ZUS;

            // FP is the smaller of the procentKosztowPlacy share and the dropdown-scaled cap. With
            // 0.75 and index 1 with Field3 1, it is min(4518, 1125) = 1125, which leaves n7 =
            // 4899.
            float FP = Mathf.Min(parent.procentKosztowPlacy * podstawaOblicaniaFP, n3);
            float n7 = podstawaOblicaniaFP - FP;

            Result0.text = MathUtils.Round(n7, 2) + " PLN";
            Result1.text = MathUtils.Round(FP, 2) + " PLN";
            Result2.text = MathUtils.Round(podstawaOblicaniaFP, 2) + " PLN";
        }

        protected override void Show()
        {
            // Recalculates on entry because procentKosztowPlacy may have changed since the last
            // input event.
            OnValueChanged("");
        }

        protected override void Hide() { }
    }

    public Calc2 Calc2_KosztPracownika;

    /// <summary>
    /// Calculator combining a wage, other aid, three toggles, a dropdown and four numeric fields
    /// into six results. It recalculates only on input events, since its Show hook is empty.
    /// </summary>
    [System.Serializable]
    public class Calc3 : View
    {
        /// <summary>
        /// Order must match the Field6 dropdown options, because the selected index is cast
        /// straight to this enum.
        /// </summary>
        private enum DisabilityLevel
        {
            Lekkie,
            Umiarkowane,
            Znaczne,
            LekkieSzczegolne,
            UmiarkowaneSzczegolne,
            ZnaczneSzczegolne
        }
        public InputField Field0; // Wynagroszenie
        public InputField Field1; // Inna nianererencyjna pomoc
        public Toggle Field2; // ZUS
        public Toggle Field3; // FP
        public Toggle Field4; // Nadzwyczajne wyrównanie
        public InputField Field5; // Oplaty za media
        public Dropdown Field6; // Lista niepelnosprwanosci
        public InputField Field7;
        public InputField Field8;
        public InputField Field9; // Wspolczynnik amortyzacji

        public Text Result0;
        public Text Result1;
        public Text Result2;
        public Text Result3;
        public Text Result4;
        public Text Result5;
        public Button PrevBtn;

        protected override void Init()
        {
            PrevBtn.onClick.AddListener(() =>
            {
                SwitchView(this, parent.View0_WybierzKalkulator, true);
            });
            Field0.onValueChanged.AddListener(OnValueChanged);
            Field1.onValueChanged.AddListener(OnValueChanged);
            // Toggle and dropdown events carry bool or int, so they are wrapped to reach the
            // string handler.
            Field2.onValueChanged.AddListener((_) => { OnValueChanged(""); });
            Field3.onValueChanged.AddListener((_) => { OnValueChanged(""); });
            Field4.onValueChanged.AddListener((_) => { OnValueChanged(""); });
            Field5.onValueChanged.AddListener(OnValueChanged);
            Field6.onValueChanged.AddListener((_) => { OnValueChanged(""); });
            Field7.onValueChanged.AddListener(OnValueChanged);
            Field8.onValueChanged.AddListener(OnValueChanged);
            Field9.onValueChanged.AddListener(OnValueChanged);

            Field0.onValidateInput = ValidateInputField;
            Field1.onValidateInput = ValidateInputField;
            Field5.onValidateInput = ValidateInputField;
            Field7.onValidateInput = ValidateInputField;
            Field8.onValidateInput = ValidateInputField;
            Field9.onValidateInput = ValidateInputField;
        }

        private void OnValueChanged(string value)
        {
            // Commas are replaced before parsing, so text holding ',' as the decimal mark parses
            // as well.
            float n17 = MathUtils.ParseFloat(Field0.text.Replace(',', '.'), 0f);
            float n18 = MathUtils.ParseFloat(Field1.text.Replace(',', '.'), 0f);
            bool n19 = Field2.isOn;
            bool n20 = Field3.isOn;
            bool n21 = Field4.isOn;
            float n22 = MathUtils.ParseFloat(Field5.text.Replace(',', '.'), 0f);
            int e23 = Field6.value;
            float n23 = MathUtils.ParseFloat(Field7.text.Replace(',', '.'), 0f);
            float n24 = MathUtils.ParseFloat(Field8.text.Replace(',', '.'), 0f);
            float n25 = MathUtils.ParseFloat(Field9.text.Replace(',', '.'), 0f);

            float podstawa = n23;

            float emerytalneRentowe = 0.0976f * podstawa;   // składka na ubezpieczenie emerytalne
            float rentowe = 0.065f * podstawa;              // składka na ubezpieczenie rentowe
            float wypadkowe = n24 * podstawa;               // skład na ubezpieczenie wypadkowe
            float chorobowe = 0.0245f * podstawa;           // składka na ubezpieczenie chorobowe
            float funduszPracy = 0.001f * podstawa;         // składka na Fundusz Pracy

            float ZUS = podstawa + emerytalneRentowe + rentowe + wypadkowe + chorobowe + funduszPracy;

            // n15 is 75% of ZUS, fixed here rather than taken from procentKosztowPlacy. In the
            // example it is 3614.4.
            float n15 = 0.75f * ZUS;
            float N16 = 0.0f;

            // An index outside the six levels leaves N16 at 0, so n12 is the smaller of n15 and 0.
            switch ((DisabilityLevel) e23)
            {
                case DisabilityLevel.Lekkie: N16 = 450; break;
                case DisabilityLevel.Umiarkowane: N16 = 1125; break;
                case DisabilityLevel.Znaczne: N16 = 1800; break;
                case DisabilityLevel.LekkieSzczegolne: N16 = 1050; break;
                case DisabilityLevel.UmiarkowaneSzczegolne: N16 = 1725; break;
                case DisabilityLevel.ZnaczneSzczegolne: N16 = 2400; break;
            }

            float n12 = Mathf.Min(n15, N16);
            Debug.Log(n12);

            // Field9 × Field5 × 0.4065, so 1 and 200 give n10 81.3, and n9 is 36 times that:
            // 2926.8.
            float n10 = 0.4065f * n25 * n22;
            float n9 = n10 * 36.0f;
            float n8 = n12 * 36.0f;
            // n8 is counted when either the Field2 or the Field4 toggle is on, and n9 only when
            // Field3 is on.
            float n7 = (n19 | n21 ? n8 : 0.0f);
            float n6 = (n20 ? n9 : 0.0f);

            // With Field0 100000, Field1 0 and all toggles on, the example gives n26 = 100000 -
            // (40500 + 2926.8) = 56573.2. The result can be negative.
            float n26 = n17 - (n18 + n7 + n6);

            Result0.text = MathUtils.Round(n10, 2) + "PLN";
            Result1.text = MathUtils.Round(n9, 2) + "PLN";
            Result2.text = MathUtils.Round(n8, 2) + "PLN";
            Result3.text = MathUtils.Round(n7, 2) + "PLN";
            Result4.text = MathUtils.Round(n6, 2) + "PLN";
            Result5.text = MathUtils.Round(n26, 2) + "PLN";
        }

        protected override void Show() { }

        protected override void Hide() { }
    }

    public Calc3 Calc3_ZwrotKosztowDostosowania;

    /// <summary>
    /// Read by Calc2 and overwritten by the Calc2A and Calc2B buttons; 0.9 applies until one of
    /// them is pressed, unless the Inspector sets another value.
    /// </summary>
    public float procentKosztowPlacy = 0.9f;

    // Start is called before the first frame update
    void Start()
    {
        // Every view receives this component and registers its listeners here, before the player
        // can press anything.
        View0_WybierzKalkulator.DoInit(this);
        Calc0_WplatyNaPFRON.DoInit(this);
        Calc1_WplatyObowiazkowe.DoInit(this);
        Calc2_KosztPracownika.DoInit(this);
        Calc3_ZwrotKosztowDostosowania.DoInit(this);
    }
}
