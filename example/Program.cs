// The host program: builds the scenes (Scenes.cs), boots the engine stand-in with Loading, then
// turns typed lines into a player's input, one command a line; '#' starts a comment.
//   wait SECONDS              run the game for that long
//   send PATH METHOD [ARG]    a button's handler or a tap (OnMouseDown); ARG an int, float, bool or word
//   on PATH / off PATH        what a button wired to SetActive does
//   show PATH                 the object and its children: active, text, image fill, button
//   prefs                     every saved value
//   quit
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        StandIn.Boot("Loading");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            int hash = line.IndexOf('#');
            string[] words = (hash < 0 ? line : line.Substring(0, hash)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + string.Join(" ", words));
            if (words[0] == "quit")
                break;
            Run(words);
        }
        // The engine saves the preferences when the game quits.
        PlayerPrefs.Save();
    }

    static void Run(string[] words)
    {
        string command = words[0];
        if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            StandIn.Wait(seconds);
            return;
        }
        if (command == "prefs" && words.Length == 1)
        {
            foreach (KeyValuePair<string, object> pair in PlayerPrefs.All())
                Console.WriteLine(pair.Key + " = " + pair.Value);
            return;
        }
        if (words.Length < 2 || (command == "send" ? words.Length < 3 || words.Length > 4 : words.Length > 2))
        {
            Console.WriteLine("unknown command: " + string.Join(" ", words));
            return;
        }
        GameObject target = StandIn.Find(words[1]);
        if (target == null)
        {
            Console.WriteLine("no object " + words[1]);
            return;
        }
        switch (command)
        {
            case "send":
                // Messages reach active objects only, as in the engine.
                GameObject receiver = GameObject.Find(words[1]);
                if (receiver == null)
                    Console.WriteLine(words[1] + " is not active");
                else if (words.Length == 4)
                    receiver.SendMessage(words[2], Argument(words[3]));
                else
                    receiver.SendMessage(words[2]);
                break;
            case "on":
            case "off":
                target.SetActive(command == "on");
                break;
            case "show":
                Show(target.transform, "");
                break;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", words));
                return;
        }
        // A tap or a click comes within a frame, which then runs to its end.
        if (command != "show")
            StandIn.Step();
    }

    static object Argument(string word)
    {
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number))
            return number;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float real))
            return real;
        if (bool.TryParse(word, out bool flag))
            return flag;
        return word;
    }

    static void Show(Transform transform, string indent)
    {
        GameObject go = transform.gameObject;
        string line = indent + go.name + ": " + (go.activeSelf ? "on" : "off");
        Text text = go.GetComponent<Text>();
        if (text != null)
            line += ", text \"" + text.text + "\"";
        Image image = go.GetComponent<Image>();
        if (image != null)
            line += ", fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
        Button button = go.GetComponent<Button>();
        if (button != null)
            line += button.interactable ? ", button" : ", button not interactable";
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i), indent + "  ");
    }
}
