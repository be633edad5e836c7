/*
 * Runs a multi-screen Unity wizard for control lists. The user starts a new list or loads one,
 * edits its name and remarks, picks disabilities and a question category, answers the questions
 * that pass those filters, sees a count of problems found and exports an HTML report. Start
 * attaches a click handler to each button and builds one entry for each file in the control list
 * folder, and every screen change goes through SwitchPanel. The current list lives in
 * ControlListManager.instance.currentControlList and the built question rows in
 * QuestionManager.instance.LoadedQuestions, both shared with those managers. The disability and
 * category toggles hold the working choices: ShowChoices writes a list's choices into them, and
 * LoadAllQuestions and AddQuestion read them to decide which questions are built.
 */
using DG.Tweening;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ViewManager : Singleton<ViewManager>
{
    private static void DownloadFile(byte[] array, int byteLength, string fileName)
    {
    }

    /// <summary>
    /// Icons placed into the report heading, one for each disability bit set on the current list.
    /// </summary>
    public Texture2D imagePhysical;
    public Texture2D imageSight;
    public Texture2D imageAuditory;
    public Texture2D imageIntellectual;

    [Header("Select Action View")]
    public RectTransform selectActionView;
    public Button beginButton;
    public Button loadButton;
    public Button exitButton;
    public Button calculatorsButton;

    [Header("Control Lists View")]
    public RectTransform controlListsView;
    public ControlListBehaviour controlListsTogglePrefab;
    public RectTransform controlListsContainer;
    [Space]
    public Button buttonControlListsRemove;
    public Button buttonControlListsCopy;
    public Button buttonControlListsNext;
    public Button buttonControlListsBack;

    [Header("Additional remarks")]
    public RectTransform additionalRemarksView;
    public InputField additionalRemarksName;
    public InputField additionalRemarksType;
    public InputField additionalRemarksMore;
    public Button additionalRemarksNext;
    public Button additionalRemarksBack;

    [Header("Select Disability View")]
    public RectTransform selectDisabilityView;
    [Space]
    public Toggle togglePhysical;
    public Toggle toggleSight;
    public Toggle toggleAuditory;
    public Toggle toggleIntelectual;
    public Button buttonDisabilityViewBack;
    public Button buttonDisabilityViewNext;

    [Header("Select Category View")]
    public RectTransform selectCategoryView;
    [Space]
    public Toggle toggleCechyPracy;
    public Toggle toggleOtoczeniePracy;
    public Button buttonCategoryViewBack;
    public Button buttonCategoryViewNext;

    [Header("Work Characteristics Questions view")]
    public RectTransform workCharacteristicsQuestionsView;
    public QuestionBehaviour questionPrefab;
    public GameObject spacerPrefab;
    [Space]
    public RectTransform workCharacteristicsQuestionsContainer;
    public Button buttonWorkCharacteristicsQuestionsViewBack;
    public Button buttonWorkCharacteristicsQuestionsViewNext;

    [Header("Work Environment Questions view")]
    public RectTransform workEnvironmentQuestionsView;
    [Space]
    public RectTransform outsideBuildingQuestionsContainer;
    public RectTransform insideBuildingQuestionsContainer;
    public RectTransform workRoomOrPlaceQuestionsContainer;
    public Button buttonWorkEnvironmentQuestionsViewBack;
    public Button buttonWorkEnvironmentQuestionsViewNext;

    [Header("Results view")]
    public RectTransform resultsView;
    [Space]
    public Text foundProblemsText;
    public Button resultsViewBack;
    public Button resultsViewNext;

    /// <summary>
    /// Holds the results text's starting content, used as a composite format template. It is
    /// captured on the first ShowResults call, so later calls format from the template and not from
    /// text that already has a number filled in.
    /// </summary>
    private string foundProblemsFormat;

    /// <summary>
    /// Slides `from` out and `to` in over 0.2 seconds with cubic easing. With moveToRight false,
    /// `from` heads to x = -720 and `to` enters from x = +720, which reads as moving forward. True
    /// flips both signs for moving back.
    /// </summary>
    private void SwitchPanel(RectTransform from, RectTransform to, bool moveToRight = false)
    {
        from.transform.DOLocalMove(Vector3.left * 720 * (moveToRight ? -1 : 1), 0.2f).SetEase(Ease.InOutCubic).onComplete += () =>
        {
            from.gameObject.SetActive(false);
            from.transform.localPosition = Vector3.zero;
        };

        // The target is activated and put offscreen before its tween starts, so it first appears
        // at the edge and not at the centre.
        to.gameObject.SetActive(true);
        to.transform.localPosition = Vector3.right * 720 * (moveToRight ? -1 : 1);
        to.transform.DOLocalMove(Vector3.zero, 0.2f).SetEase(Ease.InOutCubic);
    }

    private void Start()
    {
        // Handlers are attached once here. Entries for saved lists are built further down, after
        // the list-screen handlers.
        beginButton.onClick.AddListener(() =>
        {
            // A new list is started, so a list loaded or created before is no longer the current one.
            ControlListManager.instance.currentControlList = null;
            SwitchPanel(selectActionView, additionalRemarksView);
        });

        loadButton.onClick.AddListener(() =>
        {
            SwitchPanel(selectActionView, controlListsView);
        });

        calculatorsButton.onClick.AddListener(() =>
        {
            SceneLoader.LoadScene(2);
        });

        exitButton.onClick.AddListener(() =>
        {
            Application.Quit();
        });

        // Removal asks for confirmation first and does nothing when no entry is selected or the
        // selected entry holds no list. The answers folder named by the list's UniqueId is deleted
        // recursively, then the list's json file. Each is checked for existence first, so a
        // missing one is passed over and not thrown on.
        buttonControlListsRemove.onClick.AddListener(() =>
        {
            var selectedControlList = GetSelectedControlList();

            if (selectedControlList != null && selectedControlList.controlList != null)
            {
                Popup.DisplayMessage("Na pewno chcesz bezpowrotnie usunąć listę '" + selectedControlList.controlList.Name + "'?", btn =>
                {
                    if (btn == Popup.PopupButton.Yes)
                    {
                        //remove answers
                        var answerPath = Path.Combine(Paths.answersDirPath, selectedControlList.controlList.UniqueId);
                        if (Directory.Exists(answerPath))
                        {
                            Directory.Delete(answerPath, true);
                        }

                        //remove control list itself
                        var controlListPath = Path.Combine(Paths.controlListsPath, $"{selectedControlList.controlList.UniqueId}.json");
                        if (File.Exists(controlListPath))
                        {
                            File.Delete(controlListPath);
                        }

                        // A deleted open list stops being the current one and its rows are cleared,
                        // so pause and quit write back neither its file nor its answers.
                        if (selectedControlList.controlList == ControlListManager.instance.currentControlList)
                        {
                            ControlListManager.instance.currentControlList = null;
                            ResetQuestions();
                        }

                        // Destroy is deferred to the end of the frame, so the container still
                        // holds this child; the first other child is selected below.
                        Destroy(selectedControlList.gameObject);
                        //switch to first item on the list
                        var first = selectedControlList.transform.GetSiblingIndex() == 0 && controlListsContainer.childCount > 1 ? 1 : 0;
                        controlListsContainer.transform.GetChild(first).GetComponent<ControlListBehaviour>().toggle.isOn = true;
                    }
                }, Popup.PopupButton.Yes | Popup.PopupButton.No);
            }
        });

        // A copy needs a non-empty name. The copy gets its own entry, becomes the only selected
        // toggle in the group, is made the current list and is saved at once.
        buttonControlListsCopy.onClick.AddListener(() =>
        {
            var selectedControlList = GetSelectedControlList();

            if (selectedControlList != null && selectedControlList.controlList != null)
            {
                Popup.DisplayInputMessage("Wpisz nazwę dla kopii listy kontrolnej", (btn, name) =>
                {
                    if (name.Length == 0)
                    {
                        Popup.DisplayMessage("Nazwa nie może być pusta");
                        return;
                    }

                    var newCopy = Instantiate(controlListsTogglePrefab, controlListsContainer);

                    newCopy.controlList = ControlListManager.instance.CopyControlList(selectedControlList.controlList, name);
                    newCopy.label.text = name;
                    newCopy.toggle.group = controlListsContainer.GetComponent<ToggleGroup>();
                    newCopy.toggle.isOn = true;
                    // Telling the group which toggle was switched on makes it turn the other
                    // toggles in the group off, so only the copy stays selected.
                    newCopy.toggle.group.NotifyToggleOn(newCopy.toggle, true);

                    ControlListManager.instance.currentControlList = newCopy.controlList;
                    // The save takes the disabilities and the category from the toggles, so they
                    // show the copy's first.
                    ShowChoices(newCopy.controlList);
                    ControlListManager.instance.SaveCurrentControlList();
                });
            }
        });

        // Takes the first selected entry in hierarchy order and loads its choices and texts into
        // the toggles and fields. It then makes that list current, so Next on the remarks screen
        // updates this list and does not create a new one.
        buttonControlListsNext.onClick.AddListener(() =>
        {
            ControlListBehaviour selected = null;
            foreach (var item in controlListsContainer.GetComponentsInChildren<ControlListBehaviour>())
            {
                if (item.toggle.isOn)
                {
                    selected = item;
                    break;
                }
            }
            if (selected != null && selected.controlList != null)
            {
                ShowChoices(selected.controlList);

                additionalRemarksName.text = selected.controlList.Name;
                additionalRemarksType.text = selected.controlList.CompanyType;
                additionalRemarksMore.text = selected.controlList.AdditionalRemarks;

                ControlListManager.instance.currentControlList = selected.controlList;
                SwitchPanel(controlListsView, additionalRemarksView);
            }
        });

        buttonControlListsBack.onClick.AddListener(() =>
        {
            SwitchPanel(controlListsView, selectActionView, true);
        });

        // Each file in the control list folder becomes one entry. All entries start switched off
        // and share the container's ToggleGroup.
        foreach (var cl in Directory.GetFiles(Paths.controlListsPath))
        {
            var controlList = Instantiate(controlListsTogglePrefab, controlListsContainer);
            controlList.controlList = ControlListManager.instance.LoadControlList(cl);
            controlList.label.text = controlList.controlList.Name;
            controlList.toggle.isOn = false;
            controlList.toggle.group = controlListsContainer.GetComponent<ToggleGroup>();
        }
        // When at least one list exists, the first entry is switched on, so Next and Remove always
        // have a selection to work on.
        if (controlListsContainer.childCount > 0)
        {
            controlListsContainer.GetChild(0).GetComponent<ControlListBehaviour>().toggle.isOn = true;
        }

        additionalRemarksBack.onClick.AddListener(() =>
        {
            SwitchPanel(additionalRemarksView, selectActionView, true);
        });

        // A name shorter than 3 characters, such as "ab" with length 2, shows an error and stays
        // on this screen. Otherwise the name, type and remarks are written to the current list and
        // saved before moving on.
        additionalRemarksNext.onClick.AddListener(() =>
        {
            if (additionalRemarksName.text.Length < 3)
            {
                Popup.DisplayMessage("Nazwa nie może być krótsza niż 3 znaki");
                return;
            }

            var name = additionalRemarksName.text;

            //jeżeli z listy rozwijanej nie utworzono listy kopii to tworzę nową
            // Only a newly created list gets a toggle entry on the list screen.
            if (ControlListManager.instance.currentControlList == null)
            {
                ControlListManager.instance.currentControlList = ControlListManager.instance.CreateControlList(name);

                var newControlList = Instantiate(controlListsTogglePrefab, controlListsContainer);
                newControlList.controlList = ControlListManager.instance.currentControlList;
                newControlList.label.text = name;
                newControlList.toggle.group = controlListsContainer.GetComponent<ToggleGroup>();
                newControlList.toggle.isOn = true;
            }

            ControlListManager.instance.currentControlList.Name = name;
            ControlListManager.instance.currentControlList.CompanyType = additionalRemarksType.text;
            ControlListManager.instance.currentControlList.AdditionalRemarks = additionalRemarksMore.text;
            ControlListManager.instance.SaveCurrentControlList();

            SwitchPanel(additionalRemarksView, selectDisabilityView);
        });

         buttonDisabilityViewBack.onClick.AddListener(() =>
         {
             SwitchPanel(selectDisabilityView, additionalRemarksView, true);
         });
         buttonDisabilityViewNext.onClick.AddListener(() =>
         {
             SwitchPanel(selectDisabilityView, selectCategoryView);
         });

         buttonCategoryViewBack.onClick.AddListener(() =>
         {
             SwitchPanel(selectCategoryView, selectDisabilityView, true);
         });
         // Order matters here. ResetQuestions clears old rows and LoadedQuestions before
         // LoadAllQuestions builds them again, and saved answers are loaded only once the rows
         // exist. When no question passes the filters, a message is shown and the screen stays.
         buttonCategoryViewNext.onClick.AddListener(() =>
         {
             // The list keeps the chosen disabilities and category.
             ControlListManager.instance.SaveCurrentControlList();
             ResetQuestions();
             LoadAllQuestions();
             if (QuestionManager.instance.LoadedQuestions.Count > 0)
             {
                 // With the environment toggle on, the environment questions screen is shown;
                 // otherwise the work characteristics screen is shown.
                 var targetView = toggleOtoczeniePracy.isOn ? workEnvironmentQuestionsView : workCharacteristicsQuestionsView;
                 QuestionManager.instance.LoadAllAnswers();
                 SwitchPanel(selectCategoryView, targetView);
             }
             else
             {
                 Popup.DisplayMessage("Nie znaleziono żadnych pytań spełniających podane warunki. Zmień preferencje i spróbuj ponownie");
             }
         });

         // Answers are saved before going back, because the next Next on the category screen
         // destroys the rows and reloads answers from what was saved.
         buttonWorkCharacteristicsQuestionsViewBack.onClick.AddListener(() =>
         {
             ControlListManager.instance.SaveCurrentControlList();
             QuestionManager.instance.SaveAllAnswers();
             SwitchPanel(workCharacteristicsQuestionsView, selectCategoryView, true);
         });
         // Answers are saved first. ShowResults may still keep the user here when some active
         // question has no answer.
         buttonWorkCharacteristicsQuestionsViewNext.onClick.AddListener(() =>
         {
             QuestionManager.instance.SaveAllAnswers();
             ShowResults();
         });

         buttonWorkEnvironmentQuestionsViewBack.onClick.AddListener(() =>
         {
             QuestionManager.instance.SaveAllAnswers();
             SwitchPanel(workEnvironmentQuestionsView, selectCategoryView, true);
         });
         buttonWorkEnvironmentQuestionsViewNext.onClick.AddListener(() =>
         {
             QuestionManager.instance.SaveAllAnswers();
             ShowResults();
         });

        resultsViewBack.onClick.AddListener(() =>
        {
            // Going back from the results returns to the disability screen, where the filters can
            // be changed before the questions are built again.
            SwitchPanel(resultsView, selectDisabilityView, true);
        });

        resultsViewNext.onClick.AddListener(() =>
        {
            GenerateReport();
        });
    }

    /// <summary>
    /// Returns the first entry whose toggle is on, in hierarchy order, or null when none is on or
    /// the container is empty.
    /// </summary>
    ControlListBehaviour GetSelectedControlList()
    {
        ControlListBehaviour selectedControlList = null;
        foreach (var item in controlListsContainer.GetComponentsInChildren<ControlListBehaviour>())
        {
            if (item.toggle.isOn)
            {
                selectedControlList = item;
                break;
            }
        }
        return selectedControlList;
    }

    /// <summary>
    /// Sets the disability and category toggles to the list's choices.
    /// </summary>
    private void ShowChoices(ControlList controlList)
    {
        // Each toggle shows one bit of the Disabilities mask. Example: a mask with only the Sight
        // bit set turns Sight on and the other three off.
        toggleAuditory.isOn = ((controlList.Disabilities & (int)Disability.Auditory) != 0);
        toggleIntelectual.isOn = ((controlList.Disabilities & (int)Disability.Intellectual) != 0);
        togglePhysical.isOn = ((controlList.Disabilities & (int)Disability.Physical) != 0);
        toggleSight.isOn = ((controlList.Disabilities & (int)Disability.Sight) != 0);

        // Any category other than WorkCharacteristics turns the environment toggle on, so exactly
        // one of the two is on afterwards.
        toggleCechyPracy.isOn = (controlList.QuestionCategory == QuestionCategory.WorkCharacteristics);
        toggleOtoczeniePracy.isOn = !toggleCechyPracy.isOn;
    }

    /// <summary>
    /// Maps an answer to the display text used in the report. Any value not listed gives an error
    /// marker instead of throwing.
    /// </summary>
    private string LocalizedQuestionAnswer(QuestionAnswer ans)
    {
        switch (ans)
        {
            case QuestionAnswer.Invalid: return "Brak odpowiedzi";
            case QuestionAnswer.No: return "Nie";
            case QuestionAnswer.Yes: return "Tak";
            case QuestionAnswer.Skip: return "Nie dotyczy";
            default: return "ERROR";
        }
    }

    /// <summary>
    /// Copies the texture's pixels into a new texture, encodes that as JPEG at quality 95 and wraps
    /// the base64 bytes in an img tag with a data URI, so the report needs no separate image files.
    /// </summary>
    private string EmbedImage(Texture2D target)
    {
        Texture2D copy = new Texture2D(target.width, target.height);

        copy.SetPixels32(target.GetPixels32());
        copy.Apply();

        var compressedTextureBase64 = Convert.ToBase64String(copy.EncodeToJPG(95));
        // The temporary copy is destroyed right after encoding, so each call leaves no texture
        // behind.
        Destroy(copy);

        return "<img src=\"data:image/jpeg;base64," + compressedTextureBase64 + "\">";
    }

    /// <summary>
    /// Builds one self-contained HTML page and hands its UTF-8 bytes to
    /// NativeUtils.Instance.OpenFile, whose boolean result picks the success or error popup. It
    /// reads the current list's Name, CompanyType and AdditionalRemarks, so a current list must be
    /// set, and the last two are read through Length.
    /// </summary>
    private void GenerateReport()
    {
        var css = new StringBuilder();

        css.AppendLine("html { font-family: sans-serif; background-color: #DDD; color: #333; }");
        css.AppendLine("body { max-width: 900px; margin: 1em auto; }");
        css.AppendLine("ul { list-style-type: none; padding: 0; }");
        css.AppendLine("li { margin: 15px 0; padding: 10px; background-color: #FFF; color: #555; box-shadow: 2px 3px 1px #AAA; }");
        css.AppendLine("h1 { margin: 0.2em; }");
        css.AppendLine("h2 { margin: 0 0 0.2em 0; }");
        css.AppendLine("footer a { color: #000;  }");
        css.AppendLine("li.wrong { border-left: 3px solid #e82a14; }");
        css.AppendLine("li.correct { border-left: 3px solid #73ce12; }");
        css.AppendLine("img { height: 1em; }");

        var html = new StringBuilder();

        //begin
        html.AppendLine("<!DOCTYPE>");
        html.AppendLine("<html>");
        html.AppendLine("<head>");
        html.AppendLine("<meta charset=\"UTF-8\">");
        html.AppendLine("<title>Raport ErgoON dla '" + ControlListManager.instance.currentControlList.Name + "'</title>");
        html.AppendLine("<style>" + css.ToString() + "</style>");
        html.AppendLine("</head>");
        html.AppendLine("<body>");

        html.Append("<h1>");
        // The remote icon hides itself when it cannot load, so a report opened offline shows no
        // broken image.
        html.Append("<img src=\"https://www.institute.example/favicon.ico\" onerror=\"this.style.display = 'none'\"/>");

        // The icons are added in a fixed order: auditory, intellectual, physical, sight. Only bits
        // set in the mask get an icon.
        if ((ControlListManager.instance.currentControlList.Disabilities & (int)Disability.Auditory) != 0)
        {
            html.Append(EmbedImage(imageAuditory));
        }
        if ((ControlListManager.instance.currentControlList.Disabilities & (int)Disability.Intellectual) != 0)
        {
            html.Append(EmbedImage(imageIntellectual));
        }
        if ((ControlListManager.instance.currentControlList.Disabilities & (int)Disability.Physical) != 0)
        {
            html.Append(EmbedImage(imagePhysical));
        }
        if ((ControlListManager.instance.currentControlList.Disabilities & (int)Disability.Sight) != 0)
        {
            html.Append(EmbedImage(imageSight));
        }
        html.Append(" Raport ErgoON dla '"+ControlListManager.instance.currentControlList.Name + "'</h1>");

        // The time is the local clock in day.month.year hour:minute form.
        html.Append("<p>Wygenerowano " + DateTime.Now.ToString("dd.MM.yyyy HH:mm"));
        // The type and the remarks are added only when non-empty, each after a period, and the
        // paragraph always ends with a final period.
        if (ControlListManager.instance.currentControlList.CompanyType.Length > 0)
        {
            html.Append(". Dla stanowiska: " + ControlListManager.instance.currentControlList.CompanyType);
        }

        if (ControlListManager.instance.currentControlList.AdditionalRemarks.Length > 0)
        {
            html.Append(". Dodatkowe uwagi: " + ControlListManager.instance.currentControlList.AdditionalRemarks);
        }
        html.AppendLine(".</p>");


        html.AppendLine("<ul>");
        //all questions
        foreach (var q in QuestionManager.instance.GetQuestionsWithAnyAnswer())
        {
            if (!q.IsActive) continue;

            var answer = q.GetAnswer();
            var correctAnswer = q.question.correctAnswer;
            // An item is marked correct only when the given answer equals the stored correct one.
            // For example, answering Skip where the stored answer is Yes marks it wrong.
            var isCorrect = answer == correctAnswer;

            html.AppendLine(isCorrect ? "<li class='correct'>" : "<li class='wrong'>");
            html.AppendLine("<h2>" + q.question.numericId + ". " + q.question.Content + "</h2>");
            html.AppendLine("Udzielona odpowiedź: " + LocalizedQuestionAnswer(answer) + "<br>");
            html.AppendLine("Poprawna odpowiedź: " + LocalizedQuestionAnswer(correctAnswer)+"<br>");

            // A negative page number means the question has no guidelines reference, so the line
            // is left out.
            if (q.question.guidelinesPage >= 0)
            {
                html.AppendLine("Strona w ramowych wytycznych: " + q.question.guidelinesPage + "<br>");
            }
            if(q.comments.text.Length > 0)
            {
                html.AppendLine("Uwagi: " + q.comments.text + "<br>");
            }
  
            html.AppendLine("</li>");
        }
        html.AppendLine("</ul>");

        //end
        html.AppendLine("<footer>Wygenerowano w aplikacji ErgoON stworzeonej przez <a href=\"https://www.institute.example/\">Instytut Przykładowy</a> we współpracy z partnerami.</footer>");
        html.AppendLine("</body>");
        html.AppendLine("</html>");

        // The file name is built from the list name, so lists with different names give separately
        // named reports.
        var name = "Raport ErgoON - " + ControlListManager.instance.currentControlList.Name + ".html";
        var array = System.Text.Encoding.UTF8.GetBytes(html.ToString());
        var success = NativeUtils.Instance.OpenFile(name, array);

        if (success)
        {
            Popup.DisplayMessage("Pomyślnie wygenerowano raport.");
        }
        else
        {
            Popup.DisplayMessage("Wystąpił nieznany błąd, nie udało się zapisać raportu do pliku.");
        }
    }

    /// <summary>
    /// Returns a display label for each of the four disabilities, or an empty string for any other
    /// value.
    /// </summary>
    private string GetDisabilityLocalizedName(Disability disability)
    {
        switch (disability)
        {
            case Disability.Auditory:
                return "Słuchowa";
            case Disability.Intellectual:
                return "Intelektualna";
            case Disability.Physical:
                return "Ruchowa";
            case Disability.Sight:
                return "Wzrokowa";
            default:
                return "";
        }
    }


    /// <summary>
    /// Active questions still answered Invalid are highlighted and stop the move to the results.
    /// Inactive ones are not checked. The problem count comes from GetQuestionsWithWrongAnswer and
    /// is written into the results text.
    /// </summary>
    private void ShowResults()
    {
        Debug.Log("Num questions: " + QuestionManager.instance.LoadedQuestions.Count);
        var hasInvalidAnswers = false;
        foreach (var question in QuestionManager.instance.LoadedQuestions)
        {
            if (!question.IsActive)
                continue;

            if (question.GetAnswer() == QuestionAnswer.Invalid)
            {
                hasInvalidAnswers = true;
                question.Highlight(true);
            }
        }

        if (hasInvalidAnswers)
        {
            Popup.DisplayMessage("Aby kontynuować trzeba udzielić odpowiedzi na wszystkie pytania");
            return;
        }

        //filtr! nie wszystkie pytania są zawsze pokazywane!
        var foundProblemsNum = QuestionManager.instance.GetQuestionsWithWrongAnswer().Count();
        if (foundProblemsFormat == null)
            foundProblemsFormat = foundProblemsText.text;
        foundProblemsText.text = string.Format(foundProblemsFormat, foundProblemsNum);

        // Only one of the two question screens is active at this point, so the active one is the
        // one that slides out.
        var fromPanel = workEnvironmentQuestionsView.gameObject.activeSelf ? workEnvironmentQuestionsView : workCharacteristicsQuestionsView;
        SwitchPanel(fromPanel, resultsView);
    }

    /// <summary>
    /// Destroys every row and spacer in the four question containers, working from the last child
    /// down, then gives QuestionManager a new empty list. Destroy takes effect at the end of the
    /// frame, but no old row stays in LoadedQuestions.
    /// </summary>
    private void ResetQuestions()
    {
        for (int i = workCharacteristicsQuestionsContainer.childCount - 1; i >= 0; i--)
        {
            Destroy(workCharacteristicsQuestionsContainer.GetChild(i).gameObject);
        }
        for (int i = workRoomOrPlaceQuestionsContainer.childCount - 1; i >= 0; i--)
        {
            Destroy(workRoomOrPlaceQuestionsContainer.GetChild(i).gameObject);
        }

        for (int i = outsideBuildingQuestionsContainer.childCount - 1; i >= 0; i--)
        {
            Destroy(outsideBuildingQuestionsContainer.GetChild(i).gameObject);
        }
        for (int i = insideBuildingQuestionsContainer.childCount - 1; i >= 0; i--)
        {
            Destroy(insideBuildingQuestionsContainer.GetChild(i).gameObject);
        }

        QuestionManager.instance.LoadedQuestions = new List<QuestionBehaviour>();
    }

    /// <summary>
    /// A question is built only if its category's toggle is on and it is Enabled. AddQuestion then
    /// applies the disability filter. Only the characteristics container has its layout rebuilt
    /// here.
    /// </summary>
    private void LoadAllQuestions()
    {
        foreach (var question in QuestionManager.instance.Questions)
        {
            if ((question.QuestionCategory == QuestionCategory.WorkCharacteristics &&
                toggleCechyPracy.isOn) ||
                (question.QuestionCategory == QuestionCategory.WorkEnvironment &&
                           toggleOtoczeniePracy.isOn))
            {
                if (question.Enabled)
                {
                    AddQuestion(question);
                }
            }
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(workCharacteristicsQuestionsContainer);
    }

    //Tworzy instancję pytania. Jeżeli parametr below nie jest nullem, tworzona instancja będzie zaraz pod below
    public QuestionBehaviour AddQuestion(Question question, QuestionBehaviour below = null)
    {
        // Keeps only those of the question's disabilities whose toggles are on. Example: a
        // question for Sight and Physical with only the Sight toggle on gives [Sight].
        List<Disability> disabilitiesWeHave = new List<Disability>();
        foreach (var disability in question.GetDisabilities ())
        {
            switch(disability)
            {
                case Disability.Auditory:
                    if(toggleAuditory.isOn)  disabilitiesWeHave.Add(Disability.Auditory);
                    break;
                case Disability.Sight:
                    if (toggleSight.isOn) disabilitiesWeHave.Add(Disability.Sight);
                    break;
                case Disability.Intellectual:
                    if(toggleIntelectual.isOn)  disabilitiesWeHave.Add(Disability.Intellectual);
                    break;
                case Disability.Physical:
                    if(togglePhysical.isOn)  disabilitiesWeHave.Add(Disability.Physical);
                    break;
            }
        }

        // A question with no matching disability gets no row, and null is returned.
        if (disabilitiesWeHave.Count > 0)
        {
            // Work characteristics questions go to their own container. Environment questions go
            // to the container for their WorkEnvironment value, and any value not listed falls
            // back to the characteristics container.
            RectTransform parent = workCharacteristicsQuestionsContainer;
            if (question.QuestionCategory == QuestionCategory.WorkEnvironment)
            {
                switch (question.WorkEnvironment)
                {
                    case QuestionWorkEnvironment.InsideBuilding: parent = insideBuildingQuestionsContainer; break;
                    case QuestionWorkEnvironment.OutsideBuilding: parent = outsideBuildingQuestionsContainer; break;
                    case QuestionWorkEnvironment.WorkRoomOrPlace: parent = workRoomOrPlaceQuestionsContainer; break;
                }
            }
            var newQuestion = Instantiate(questionPrefab, parent);
            var spacer = Instantiate(spacerPrefab, parent);
            // With `below`, the new row is moved to just after that row. The spacer made with it
            // keeps its place at the end of the container.
            if (below != null)
            {
                var idx = below.transform.GetSiblingIndex();
                newQuestion.transform.SetSiblingIndex(idx + 1);

            }
            newQuestion.Init(question, disabilitiesWeHave);
            // The row is registered after Init, so LoadedQuestions holds only initialised rows,
            // and the later answer loading, checks and report work on them.
            QuestionManager.instance.LoadedQuestions.Add(newQuestion);
            return newQuestion;
        }
        return null;
    }
}
