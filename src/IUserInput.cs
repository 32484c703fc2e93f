/*
 * Input source contract: set up, read an InputProperties snapshot, and disable.
 */
using UnityEngine;

public interface IUserInput {

    InputProperties GetUserInput();

    void InitializeInput();

    void DisableInput();
}
