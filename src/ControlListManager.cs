/*
 * Creates, loads, copies and saves control lists, keeping each list's settings in a JSON file
 * named by its id in the control lists folder. Answers for a list sit in a folder of the same id
 * under the answers folder, so the id ties both stores together. The current list is saved when
 * the app pauses or quits. On save, its disability mask and question category are read from
 * ViewManager's toggles rather than from the list object.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using SimpleJSON;
using System;

public class ControlListManager : Singleton<ControlListManager>
{
    public ControlList currentControlList;

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveCurrentControlList();
        }
    }

    private void OnApplicationQuit()
    {
        SaveCurrentControlList();
    }

    public ControlList CreateControlList(string name)
    {
        // A new list starts with the low eight disability bits set (255) and the work
        // characteristics category. Its fresh GUID names both its JSON file and its answers
        // folder.
        return new ControlList
        {
            Name = name,
            Disabilities = 255,
            QuestionCategory = QuestionCategory.WorkCharacteristics,
            UniqueId = Guid.NewGuid().ToString(),
        };
    }

    public ControlList LoadControlList(string filePath)
    {
        // File.ReadAllText throws if the file is missing or unreadable.
        JSONNode data = JSON.Parse(File.ReadAllText(filePath));
        // The id comes from the file name, not the JSON, because saving never writes it; renaming
        // a file changes the list's id and detaches it from its answers folder.
        return new ControlList
        {
            Name = data["Name"],
            CompanyType = data["CompanyType"],
            AdditionalRemarks = data["AdditionalRemarks"],
            UniqueId = Path.GetFileNameWithoutExtension(filePath),
            Disabilities = data["Disabilities"].AsInt,
            QuestionCategory = (QuestionCategory)data["QuestionCategory"].AsInt,
        };
    }

    /// <summary>
    /// The copy shares the original's disability and category settings, position type and remarks
    /// and gets a fresh id, so its files never overwrite the original's. Throws if the original's
    /// JSON does not exist; answers are copied only where the original has them.
    /// </summary>
    public ControlList CopyControlList(ControlList original, string name)
    {
        ControlList copy = CreateControlList(name);
        copy.Disabilities = original.Disabilities;
        copy.QuestionCategory = original.QuestionCategory;
        copy.CompanyType = original.CompanyType;
        copy.AdditionalRemarks = original.AdditionalRemarks;
        copy.UniqueId = Guid.NewGuid().ToString();

        string originalTargetPath = Path.Combine(Paths.controlListsPath, $"{original.UniqueId}.json");
        string copyTargetPath = Path.Combine(Paths.controlListsPath, $"{copy.UniqueId}.json");
        // The copy starts as a byte copy of the original's saved file, so its JSON still holds the
        // original's name until the copy is saved as the current list.
        File.Copy(originalTargetPath, copyTargetPath);

        string originalTargetDir = Path.Combine(Paths.answersDirPath, original.UniqueId);
        string copyTargetDir = Path.Combine(Paths.answersDirPath, copy.UniqueId);
        if (Directory.Exists(originalTargetDir))
        {
            Directory.CreateDirectory(copyTargetDir);
            // Only files directly inside the folder are copied. Answer files are named
            // questionId.cloneId.json, so they stay valid in the new folder.
            foreach (string file in Directory.GetFiles(originalTargetDir))
            {
                string destinationPath = Path.Combine(copyTargetDir, Path.GetFileName(file));
                File.Copy(file, destinationPath);
            }
        }

        return copy;
    }

    public void SaveCurrentControlList()
    {
        // With no current list, nothing is written. The toggles read below must still exist when
        // this runs on pause or quit.
        if (currentControlList != null)
        {
            // Bits come from the view toggles rather than the ControlList fields. Example: Sight
            // and Auditory on gives 4|8 = 12.
            int disabilities = 0;
            disabilities |= ViewManager.instance.toggleAuditory.isOn ? (int)Disability.Auditory : 0;
            disabilities |= ViewManager.instance.toggleIntelectual.isOn ? (int)Disability.Intellectual : 0;
            disabilities |= ViewManager.instance.togglePhysical.isOn ? (int)Disability.Physical : 0;
            disabilities |= ViewManager.instance.toggleSight.isOn ? (int)Disability.Sight : 0;
            // The list in memory keeps what is saved, so opening it again shows these choices.
            currentControlList.Disabilities = disabilities;
            // The category follows a single toggle: on gives WorkCharacteristics, off gives
            // WorkEnvironment.
            currentControlList.QuestionCategory = ViewManager.instance.toggleCechyPracy.isOn ? QuestionCategory.WorkCharacteristics : QuestionCategory.WorkEnvironment;

            JSONObject data = new JSONObject();
            data.AddField("Name", currentControlList.Name);
            data.AddField("CompanyType", currentControlList.CompanyType);
            data.AddField("AdditionalRemarks", currentControlList.AdditionalRemarks);
            data.AddField("Disabilities", disabilities);
            data.AddField("QuestionCategory", (int)currentControlList.QuestionCategory);

            // Overwrites the file named by the id; the id itself is not stored in the JSON.
            File.WriteAllText(Path.Combine(Paths.controlListsPath, $"{currentControlList.UniqueId}.json"), data.ToString());
        }
    }
}
