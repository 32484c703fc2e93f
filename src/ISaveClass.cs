using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// Storage contract. Both Save and Load report back only through the callback, so results are not
/// available when the call returns.
/// </summary>
public interface ISaveClass  {
    //calls CompleteMethod as:
    // CompleteMethod(SaveResult, "error message")
    void Save<T>(T dataToSave, string path, UnityAction<SaveResult, string> CompleteMethod, bool encrypted) where T : class, new();

    //calls CompleteMethod as:
    // CompleteMethod(data, SaveResult, "error message")
    void Load<T>(string path, UnityAction<T, SaveResult, string> LoadCompleteMethod, bool encrypted, bool fromResources) where T : class, new();

    void ClearAllData(string path);

    void ClearSingleSave(string path);

    
}
