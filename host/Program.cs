// The host: does Unity's part. It loads "MainUI", runs frames of 1/30 s and reads one player action a line:
//   Type.Method a, b   presses a button: calls that public method on the newest active Type, then a frame runs
//   Type.Field value   drags that Slider field to the value, then a frame runs
//   wait seconds       lets game time run
//   show               prints the screen
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
    static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene("MainUI");
        Run(0.5f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "show") Show();
            else if (line.StartsWith("wait ")) Run(float.Parse(line.Substring(5)));
            else if (line.Length > 0)
            {
                Tap(line);
                Engine.Frame();
            }
        }
    }

    static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Engine.Frame();
    }

    static void Tap(string line)
    {
        int space = line.IndexOf(' ');
        string call = space < 0 ? line : line.Substring(0, space);
        string[] args = space < 0 ? new string[0] : line.Substring(space + 1).Split(',').Select(a => a.Trim()).ToArray();
        int dot = call.IndexOf('.');
        Type type = dot < 0 ? null : typeof(Program).Assembly.GetType(call.Substring(0, dot));
        Object target = type == null ? null : Object.FindObjectOfType(type);
        if (!target)
        {
            Console.WriteLine("not on screen: " + call);
            return;
        }
        string member = call.Substring(dot + 1);
        if (type.GetField(member)?.GetValue(target) is Slider slider)
        {
            slider.value = float.Parse(args[0]);
            return;
        }
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == member && args.Length <= m.GetParameters().Length
            && args.Length >= m.GetParameters().Count(p => !p.IsOptional));
        if (method == null)
        {
            Console.WriteLine("no such button: " + line);
            return;
        }
        object[] values = method.GetParameters()
            .Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        try
        {
            object result = method.Invoke(target, values);
            if (method.ReturnType != typeof(void)) Console.WriteLine("-> " + result);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("error: " + e.InnerException);
        }
    }

    /// <summary>The scene, then each active object's text, slider value, locked button, image and tag.</summary>
    static void Show()
    {
        Console.WriteLine("screen: " + Engine.SceneName);
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            if (o.tag != "Untagged") Console.WriteLine("[" + o.tag + "] " + o.name + (o.tag == "Player" ? " at " + o.transform.position : ""));
            if (o.GetComponent<Text>() is Text text) Console.WriteLine(o.name + ": " + text.text);
            if (o.GetComponent<Slider>() is Slider slider) Console.WriteLine(o.name + ": " + slider.value);
            if (o.GetComponent<Button>() is Button button && !button.interactable) Console.WriteLine(o.name + ": locked");
            if (o.GetComponent<Image>() is Image image) Console.WriteLine(o.name + ": " + (image.enabled ? "on" : "off"));
        }
    }
}
