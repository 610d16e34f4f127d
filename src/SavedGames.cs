/*
 * Keeps one SaveGame per account name, plus the name of the current account. InitSaves reconciles
 * the stored saves with a list of account names: it adds a fresh save for each new name and drops
 * saves whose name is not listed. UpdateSavedGame merges a cloud copy into the matching entry. The
 * lookups scan by user name, return the first match, and fall back to null, white or an empty
 * string. SetID and UpdatePlayerData fill in the player ID and avatar from GooglePlayManager, and
 * do nothing unless the Google Play connection is up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//-------------------------

//Saved Games

[System.Serializable]
public class SavedGames
{
    public const string SAVE_NAME = "DWZ_gplay";

    protected string actualAccount;
    /// <summary>
    /// Starts empty rather than null, so the lookup loops simply find nothing before InitSaves
    /// runs.
    /// </summary>
    protected SaveGame[] savedGames = new SaveGame[0];


    public void SetActualAccount(string current)
    {
        actualAccount = current;
    }

    public string GetActualAccount()
    {
        return actualAccount;
    }

    //Load them from PlayerPrefs (Reading or creating)
    public void InitSaves(List<string> accounts)
    {
        //When there are no accounts to load the games
        if (accounts == null || accounts.Count <= 0)
            return;

        //Get saved games on device
        List<SaveGame> saved = GetSavedGames();
        //First create all SaveGames if not exist
        foreach (string account in accounts)
        {
            //Search if saved game exist
            bool found = false;
            foreach (SaveGame sg in saved)
            {
                if (sg.GetUserName() == account)
                {
                    found = true;
                    break;
                }
            }
            //If not exist create new with username
            if (!found)
            {
                SaveGame sg = new SaveGame();
                sg.Init(account);
                saved.Add(sg);
            }
        }
        //Remove all non-google+Accounts games in SaveGame
        foreach (SaveGame sg in saved.ToArray())
        {
            bool exist = false;
            foreach (string account in accounts)
            {
                if (sg.GetUserName() == account)
                {
                    exist = true;
                    break;
                }
            }
            if (!exist)
            {
                // Removal is allowed here because the loop walks a ToArray copy rather than the
                // list itself.
                saved.Remove(sg);
            }
        }
        // Resulting order: the stored saves that survive come first, then new ones in the order of
        // accounts.
        savedGames = saved.ToArray();
    }

    //Update safe cloud saved games
    public void UpdateSavedGame(SaveGame cloudSave)
    {
        SaveGame bestSave = null;
        SaveGame modSave = null;
        // If no stored save has the cloud save's user name, the cloud save is discarded.
        for (int i = 0; i < savedGames.Length; i++)
        {
            if (savedGames[i].GetUserName() == cloudSave.GetUserName())
            {
                // Higher money wins and ties go to the cloud save; for example, stored 500 against
                // cloud 300 keeps the stored one and passes the cloud one to its SetBetter.
                if (savedGames[i].GetMoneyValue() > cloudSave.GetMoneyValue())
                {
                    bestSave = savedGames[i];
                    modSave = cloudSave;
                }
                else
                {
                    bestSave = cloudSave;
                    modSave = savedGames[i];
                }
                bestSave.SetBetter(modSave); //Take better progress
                // The winner replaces the array entry, so a cloud save that wins becomes the
                // stored object.
                savedGames[i] = bestSave;
                break;
            }
        }
    }

    //Updates player data from gpm
    public void UpdatePlayerData()
    {
        if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
            return;
        // IDs are filled first because the players dictionary is keyed by ID; saves with no
        // matching player keep their avatar.
        SetID();
        foreach (SaveGame sg in savedGames)
        {
            //Search
            string id = sg.GetID();
            if (GooglePlayManager.instance.players.ContainsKey(id))
            {
                GooglePlayerTemplate player = GooglePlayManager.instance.players[id];
                if (player.hasIconImage)
                    sg.SetAvatar(player.icon);
            }
        }
    }

    //Get the list of saved games stored on device
    public List<SaveGame> GetSavedGames()
    {
        // A new list is returned so InitSaves can add and remove entries without touching
        // savedGames; the SaveGame objects themselves are shared.
        List<SaveGame> games = new List<SaveGame>();
        if (savedGames != null)
        {
            foreach (SaveGame sg in savedGames)
            {
                games.Add(sg);
            }
        }
        return games;
    }

    //Get actual account
    public SaveGame GetSavedGame()
    {
        // Returns null when no save has the current account name.
        return GetSavedGame(actualAccount);
    }

    public SaveGame GetSavedGame(string gplayUser)
    {
        foreach (SaveGame account in savedGames)
        {
            if (account.GetUserName() == gplayUser)
            {
                return account;
            }
        }
        return null;
    }

    //Get Avatar
    public Texture2D GetAvatar(string gplayUser)
    {
        foreach (SaveGame account in savedGames)
        {
            if (account.GetUserName() == gplayUser)
            {
                return account.GetAvatar();
            }
        }
        return null;
    }

    public Color GetColor(string gplayUser)
    {
        foreach (SaveGame account in savedGames)
        {
            if (account.GetUserName() == gplayUser)
            {
                return account.GetColor();
            }
        }
        return Color.white;
    }

    public string GetID(string gplayUser)
    {
        foreach (SaveGame account in savedGames)
        {
            if (account.GetUserName() == gplayUser)
            {
                return account.GetID();
            }
        }
        return string.Empty;
    }

    //Set ID to actual
    public void SetID()
    {
        if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
            return;
        foreach (SaveGame account in savedGames)
        {
            if (account.GetUserName() == GooglePlayManager.instance.currentAccount)
            {
                // Only the save of the signed-in account gets the ID; other saves keep whatever ID
                // they had.
                account.SetID(GooglePlayManager.instance.player.playerId);
            }
        }
    }
}
