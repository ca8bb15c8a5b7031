/*
 * Handles a Sudoku game's player name, best times and online leaderboard, and loads puzzle files.
 * RecordTime runs when a game ends: it stores the local best time per difficulty in PlayerPrefs
 * and fills tempScores. It then either shows that panel or chains into SendTime, which posts the
 * time and merges the server's ranking into tempScores. ConfirmName registers a name typed through
 * the keyboard that EditName opens and Update filters, then also calls SendTime. GetOnlineTime
 * fetches a leaderboard into a caller's array, and UpdateTextTime and HideTextTime write either
 * array into TextMesh lines, with zediff and stayHidden guarding against stale downloads. Charger
 * reads a puzzle and its solution from a text file and hands both to the select component.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class database : MonoBehaviour
{
    public string filename;

    /// <summary>
    /// Object carrying the S_interface, select and database components this class calls; each call
    /// looks the component up again.
    /// </summary>
    public GameObject zeGame;

    public string encours;

    public string[] traitement;

    public float[] traitnumbers;

    public string[] tampon;

    public int j;

    /// <summary>
    /// Player name saved under the "pseudo" key; empty means no registered name, which changes the
    /// URL GetOnlineTime builds.
    /// </summary>
    public string pseudo;

    /// <summary>
    /// Leaderboard lines for group 0; GetOnlineTime writes indexes 0 to 11, so twelve entries are
    /// needed.
    /// </summary>
    public Transform[] sTextTrans1;

    /// <summary>
    /// End-of-game lines for group 1: entry 0 is this game's time, 1 the best time, later ones the
    /// server's list, matched to tempScores by index.
    /// </summary>
    public Transform[] sTextTrans2;

    public Transform pTextTrans;

    public bool editingName;

    public string tempName;

    /// <summary>
    /// Time of the last finished game, set by RecordTime and read by SendTime.
    /// </summary>
    public float zeTime;

    /// <summary>
    /// Current difficulty; UpdateTextTime drops results for any other difficulty.
    /// </summary>
    public int zediff;

    public bool isDownloading;

    public bool updated;

    /// <summary>
    /// Five lines for the end-of-game panel: current time, best time, then up to three server
    /// entries.
    /// </summary>
    public string[] tempScores;

    /// <summary>
    /// Set by HideTextTime so a GetOnlineTime still waiting on the network does not redraw cleared
    /// lines; reset when a new download starts.
    /// </summary>
    public bool stayHidden;

    public TouchScreenKeyboard keyboard;

    public database()
    {
        traitement = new string[10];
        traitnumbers = new float[11];
        tampon = new string[6];
        tempScores = new string[5];
    }

    public virtual void Start()
    {
        editingName = false;
        if (PlayerPrefs.HasKey("pseudo"))
            pseudo = PlayerPrefs.GetString("pseudo");
        else
            pseudo = string.Empty;
    }

    public virtual void Update()
    {
        if (editingName) {
            // While editing, every frame strips non letter or digit characters and writes the
            // cleaned text back to the keyboard.
            tempName = keyboard.text;
            // The loop walks the original string, since reassigning tempName doesn't change what
            // foreach enumerates; each bad char removes its first remaining occurrence, e.g. "a
            // b!" becomes "ab".
            foreach (char c in tempName)
            {
                if (!char.IsLetterOrDigit(c))
                    tempName = tempName.Remove(tempName.IndexOf(c), 1);
            }
            // The OK sign shows only while at least one valid character remains.
            if (tempName != string.Empty)
                ((S_interface)zeGame.GetComponent(typeof(S_interface))).ShowOkSign(true);
            else
                ((S_interface)zeGame.GetComponent(typeof(S_interface))).ShowOkSign(false);
            ((TextMesh)pTextTrans.GetComponent(typeof(TextMesh))).text = tempName;
            keyboard.text = tempName;
        }
    }

    public virtual IEnumerator ConfirmName()
    {
        // Registers the name; the answer is either the new player id or text containing "-1".
        var url = "http://www.scores-server.example/sudoku/index.php?mode=create&pseudo=" + tempName;
        WWW www = new WWW(url);
        yield return www;
        var answer = www.text;
        int tempId;
        print(answer);
        // ~IndexOf is nonzero exactly when IndexOf isn't -1, so this branch runs on a network
        // error or any answer containing "-1".
        if (!String.IsNullOrEmpty(www.error) || ~answer.IndexOf("-1") != 0) {
            ((S_interface)zeGame.GetComponent(typeof(S_interface))).ShowIGMenu(1, true);
        } else {
            // Otherwise the whole answer must parse as an integer id; it is saved with the name so
            // SendTime can read both from PlayerPrefs.
            tempId = int.Parse(answer);
            PlayerPrefs.SetString("pseudo", tempName);
            PlayerPrefs.SetInt("pId", tempId);
            PlayerPrefs.Save();
            ((database)zeGame.GetComponent(typeof(database))).EditName(false);
            // With the name saved, the pending time is posted straight away.
            StartCoroutine(SendTime());
        }
    }

    public virtual void DummyDiff(int diff)
    {
        zediff = diff;
    }

    /// <summary>
    /// true opens the keyboard seeded with tempName and starts the filtering in Update; false stops
    /// it and clears both texts when a keyboard exists.
    /// </summary>
    public virtual void EditName(bool yes)
    {
        if (yes) {
            TouchScreenKeyboard.hideInput = false;
            keyboard = TouchScreenKeyboard.Open(tempName, TouchScreenKeyboardType.Default, false, false, false);
            editingName = true;
        } else {
            if (keyboard != null) {
                keyboard.text = string.Empty;
                tempName = string.Empty;
            }
            editingName = false;
        }
    }

    public virtual IEnumerator SendTime()
    {
        // Posts zeTime for zediff under the saved id and name; expects RecordTime to have filled
        // tempScores[0] and [1] first.
        pseudo = PlayerPrefs.GetString("pseudo");
        var pId = PlayerPrefs.GetInt("pId");
        var url = "http://www.scores-server.example/sudoku/index.php?mode=add&id=" + pId + "&pseudo=" + pseudo + "&score=" + zeTime + "&niveau=" + zediff;
        print(url);
        WWW www = new WWW(url);
        yield return www;
        Debug.Log(www.text);
        if (!String.IsNullOrEmpty(www.error)) {
            UpdateTextTime(1, tempScores, 0, zediff);
            ((S_interface)zeGame.GetComponent(typeof(S_interface))).ShowIGMenu(2, true);
        } else {
            var tempText = www.text;
            // An exact "-1" reply clears the saved name, so RecordTime skips SendTime until a name
            // is confirmed again.
            if (tempText == "-1") {
                PlayerPrefs.SetString("pseudo", string.Empty);
                ((S_interface)zeGame.GetComponent(typeof(S_interface))).ShowIGMenu(1, false);
            } else {
                // Reply layout: field 0 is the player's rank, field 1 is not read, then name and
                // seconds pairs from index 2.
                var tempGetScores = tempText.Split(';');
                var j = 2;
                var l = 1;
                int minute;
                int second;
                int totSecond;
                var tempOldTime = PlayerPrefs.GetString("record" + zediff);
                print("tempoldtime = " + tempOldTime);
                float oldTime;
                if (tempOldTime != string.Empty)
                    oldTime = float.Parse(tempOldTime);
                else
                    oldTime = 99999999999;
                if (zeTime <= oldTime)
                    tempScores[0] = tempScores[0] + " (rang " + tempGetScores[0] + ")";
                else
                    tempScores[1] = tempScores[1] + " (rang " + tempGetScores[0] + ")";
                var rank = int.Parse(tempGetScores[0]);
                // Each pass reads a name at i and seconds at i+1, hence the extra i++; j starts at
                // 2, so entries fill tempScores[2] to [4]. E.g. "Bob;125.7" gives totSecond 125,
                // minute 2, second 5, "1. 2m5s - Bob".
                for (var i = 2; i < tempGetScores.Length; i++)
                 {
                    totSecond = (int)float.Parse(tempGetScores[i + 1]);
                    minute = Mathf.FloorToInt(totSecond / 60);
                    second = totSecond % 60;
                    if (j < 5)
                        tempScores[j] = l + ". " + minute + "m" + second + "s" + " - " + tempGetScores[i];
                    j++;
                    l++;
                    i++;
                }
                // rank lets UpdateTextTime highlight the line numbered with the player's rank.
                UpdateTextTime(1, tempScores, rank, zediff);
                ((S_interface)zeGame.GetComponent(typeof(S_interface))).ShowIGMenu(2, false);
            }
        }
    }

    public virtual IEnumerator RecordTime(float time, int diff)
    {
        zeTime = time;
        zediff = diff;
        // Fetches the server's base page only to learn whether the network answers; its text isn't
        // read.
        var url = "http://www.scores-server.example/sudoku/index.php";
        WWW www = new WWW(url);
        yield return www;
        for (var i = 0; i < 5; i++)
            tempScores[i] = string.Empty;
        // E.g. time 125.5 gives "2m5.5s"; seconds keep their fraction here, unlike the server
        // lines.
        tempScores[0] = Mathf.FloorToInt(time / 60) + "m" + (time % 60) + "s";
        float oldTime;
        oldTime = 1000000000000000;
        var rank = 99;
        // Best times are kept per difficulty under "record" + diff as float strings; with none
        // saved the current time counts as the best, so it is treated as a record.
        if (PlayerPrefs.HasKey("record" + diff)) {
            var tempOldTime = PlayerPrefs.GetString("record" + diff);
            oldTime = float.Parse(tempOldTime);
            tempScores[1] = Mathf.FloorToInt(oldTime / 60) + "m" + (oldTime % 60) + "s";
        } else {
            oldTime = time;
            tempScores[1] = Mathf.FloorToInt(oldTime / 60) + "m" + (oldTime % 60) + "s";
        }
        // A tie counts as a record too: rank stays 99 and the time is saved; otherwise rank 1
        // makes UpdateTextTime highlight the line starting "1.".
        if (time <= oldTime) {
            ((TextMesh)sTextTrans2[0].GetComponent(typeof(TextMesh))).color = new Color(0.9f, 0.86f, 0.38f, 1);
            ((TextMesh)sTextTrans2[0].GetComponent(typeof(TextMesh))).fontStyle = FontStyle.Bold;
            var tempNewTime = time.ToString();
            PlayerPrefs.SetString("record" + diff, tempNewTime);
            PlayerPrefs.Save();
        } else {
            ((TextMesh)sTextTrans2[0].GetComponent(typeof(TextMesh))).color = new Color(1, 1, 1, 1);
            ((TextMesh)sTextTrans2[0].GetComponent(typeof(TextMesh))).fontStyle = FontStyle.Normal;
            rank = 1;
        }
        // Without network or without a saved name the local panel is shown at once; only with both
        // does SendTime post and refresh the panel itself.
        if (!String.IsNullOrEmpty(www.error)) {
            UpdateTextTime(1, tempScores, rank, diff);
            ((S_interface)zeGame.GetComponent(typeof(S_interface))).ShowIGMenu(2, true);
        } else if (PlayerPrefs.GetString("pseudo") == string.Empty) {
            UpdateTextTime(1, tempScores, rank, diff);
            ((S_interface)zeGame.GetComponent(typeof(S_interface))).ShowIGMenu(1, false);
        } else {
            StartCoroutine(SendTime());
        }
    }

    public virtual IEnumerator GetOnlineTime(int diff, string[] zeScores, int type)
    {
        if (Application.systemLanguage == SystemLanguage.French)
            ((TextMesh)sTextTrans1[0].GetComponent(typeof(TextMesh))).text = "Téléchargement des scores";
        else
            ((TextMesh)sTextTrans1[0].GetComponent(typeof(TextMesh))).text = "Downloading scores";
        for (var jj = 1; jj < 12; jj++)
            ((TextMesh)sTextTrans1[jj].GetComponent(typeof(TextMesh))).text = string.Empty;
        // Storing diff here makes UpdateTextTime ignore an earlier request for another difficulty
        // when it finishes.
        zediff = diff;
        updated = false;
        stayHidden = false;
        string url;
        // With a name, the id and name are sent too so the reply's rank field refers to this
        // player.
        if (pseudo != string.Empty) {
            var pId = PlayerPrefs.GetInt("pId");
            url = "http://www.scores-server.example/sudoku/index.php?mode=get&id=" + pId + "&pseudo=" + pseudo + "&niveau=" + diff;
        } else {
            url = "http://www.scores-server.example/sudoku/index.php?mode=get&niveau=" + diff;
        }
        WWW www = new WWW(url);
        yield return www;
        var playerRank = 0;
        if (!String.IsNullOrEmpty(www.error)) {
            ((TextMesh)sTextTrans1[11].GetComponent(typeof(TextMesh))).text = "Réseau indisponible";
        } else {
            var tempText = www.text;
            print(tempText);
            // Reply layout: rank, an unread field, then name, rank, seconds triples from index 2;
            // the two extra increments step over each triple.
            var tempGetScores = tempText.Split(';');
            var j = 0;
            string l = null;
            int minute;
            int second;
            string secondText = null;
            int totSecond;
            // The leading rank is used only when the player's name appears somewhere in the reply;
            // otherwise playerRank stays 0.
            if (pseudo != string.Empty && Array.IndexOf(tempGetScores, pseudo) != -1)
                playerRank = int.Parse(tempGetScores[0]);
            print(playerRank);
            for (var i = 2; i < tempGetScores.Length; i++)
             {
                l = tempGetScores[i + 1];
                print(tempGetScores[i + 2]);
                totSecond = (int)float.Parse(tempGetScores[i + 2]);
                minute = Mathf.FloorToInt(totSecond / 60);
                second = totSecond % 60;
                // Seconds are padded to two digits, e.g. 125 seconds gives "2m05s".
                secondText = second.ToString();
                if (second < 10)
                    secondText = "0" + secondText;
                // Only the first twelve entries are stored, one per leaderboard line.
                if (j < 12)
                    zeScores[j] = l + ". " + minute + "m" + secondText + "s" + " - " + tempGetScores[i];
                j++;
                i++;
                i++;
            }
        }
        // Skipped when HideTextTime ran during the download.
        if (!stayHidden)
            UpdateTextTime(type, zeScores, playerRank, diff);
    }

    public virtual void UpdateTextTime(int tGroup, string[] scores, int rank, int diff)
    {
        int lineRank;
        // Results for another difficulty are dropped, but updated is still set.
        if (diff == zediff) {
            if (tGroup == 0) {
                for (var i = 0; i < sTextTrans1.Length; i++) {
                    ((TextMesh)sTextTrans1[i].GetComponent(typeof(TextMesh))).text = scores[i];
                    var x = scores[i].Split('.');
                    if (x[0] != string.Empty)
                        lineRank = int.Parse(x[0]);
                    else
                        lineRank = 0;
                    if (lineRank == rank) {
                        ((TextMesh)sTextTrans1[i].GetComponent(typeof(TextMesh))).color = new Color(0.9f, 0.86f, 0.38f, 1);
                        ((TextMesh)sTextTrans1[i].GetComponent(typeof(TextMesh))).fontStyle = FontStyle.Bold;
                    } else {
                        ((TextMesh)sTextTrans1[i].GetComponent(typeof(TextMesh))).color = new Color(1, 1, 1, 1);
                        ((TextMesh)sTextTrans1[i].GetComponent(typeof(TextMesh))).fontStyle = FontStyle.Normal;
                    }
                }
            } else if (tGroup == 1) {
                for (var i = 0; i < sTextTrans2.Length; i++) {
                    ((TextMesh)sTextTrans2[i].GetComponent(typeof(TextMesh))).text = scores[i];
                    if (i == 1) {
                        ((TextMesh)sTextTrans2[i].GetComponent(typeof(TextMesh))).color = new Color(1, 1, 1, 1);
                        ((TextMesh)sTextTrans2[i].GetComponent(typeof(TextMesh))).fontStyle = FontStyle.Normal;
                    }
                    if (i > 1) {
                        var y = scores[i].Split('.');
                        print(scores[i]);
                        print(y[0]);
                        if (y[0] != string.Empty)
                            lineRank = int.Parse(y[0]);
                        else
                            lineRank = 0;
                        if (lineRank == rank) {
                            ((TextMesh)sTextTrans2[i].GetComponent(typeof(TextMesh))).color = new Color(0.9f, 0.86f, 0.38f, 1);
                            ((TextMesh)sTextTrans2[i].GetComponent(typeof(TextMesh))).fontStyle = FontStyle.Bold;
                        } else if (i > 0) {
                            ((TextMesh)sTextTrans2[i].GetComponent(typeof(TextMesh))).color = new Color(1, 1, 1, 1);
                            ((TextMesh)sTextTrans2[i].GetComponent(typeof(TextMesh))).fontStyle = FontStyle.Normal;
                        }
                    }
                }
            }
        }
        updated = true;
    }

    /// <summary>
    /// Blanks one group and sets stayHidden so a running GetOnlineTime leaves it blank.
    /// </summary>
    public virtual void HideTextTime(int tGroup)
    {
        if (tGroup == 0) {
            for (var i = 0; i < sTextTrans1.Length; i++)
                ((TextMesh)sTextTrans1[i].GetComponent(typeof(TextMesh))).text = string.Empty;
        } else if (tGroup == 1) {
            for (var i = 0; i < sTextTrans2.Length; i++)
                ((TextMesh)sTextTrans2[i].GetComponent(typeof(TextMesh))).text = string.Empty;
        }
        stayHidden = true;
    }

    public virtual void UpdatePseudoText(string pseudoText)
    {
        ((TextMesh)pTextTrans.GetComponent(typeof(TextMesh))).text = pseudoText;
    }

    /// <summary>
    /// Reads 162 characters: 81 puzzle digits, then 81 solution digits, row by row.
    /// </summary>
    public virtual void Charger(int nPuzzle, string zeFile)
    {
        print(zeFile);
        var reader = new System.IO.StreamReader(zeFile);
        int i;
        int x;
        int y;
        y = 0;
        var chars = new char[162];
        reader.Read(chars, 0, 162);
        string s = null;
        var grid = new int[9, 9];
        // Character y = row * 9 + column is parsed as one digit into grid[column, row], so arrays
        // are indexed x first; e.g. y 10 lands at grid[1, 1].
        for (i = 0; i < 9; i++)
         {
            for (x = 0; x < 9; x++)
             {
                s = s + chars[y];
                grid[x, i] = int.Parse(s);
                y++;
                s = string.Empty;
            }
        }
        s = string.Empty;
        var solution = new int[9, 9];
        // y carries on from 81, so the solution reads characters 81 to 161 in the same order.
        for (i = 0; i < 9; i++)
         {
            for (x = 0; x < 9; x++)
             {
                s = s + chars[y];
                solution[x, i] = int.Parse(s);
                y++;
                s = string.Empty;
            }
        }
        ((select)zeGame.GetComponent(typeof(select))).DisplayNumSelector();
        ((select)zeGame.GetComponent(typeof(select))).MakeRef(solution);
        ((select)zeGame.GetComponent(typeof(select))).DisplayGrid(grid);
        reader.Close();
    }
}
