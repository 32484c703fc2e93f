/*
 * Facebook provider contract built on the Facebook SDK namespace: activation and initialization,
 * login, sharing, reading the user and friends as FbUser, and score submission. Results come back
 * through UnityAction callbacks rather than return values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Facebook.Unity;

public interface ICustomFacebook
{

    void ActivateApp();
    void CallFBInit();

    void CallFBLogin(UnityAction CompleteMethod);
    
    void ShareOnFacebook(UnityAction CompleteMethod);

    void GetUserInfo(UnityAction<FbUser> CompleteMethod);
    void ReadFriendsInfo(UnityAction<List<FbUser>> CompleteMethod);

    void SubmitScore(int score, UnityAction<bool, string> CompleteMethod);// SubmitScore(xxx, Method(callback, errorMessage));
}
