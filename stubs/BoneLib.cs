// Stand-in for BoneLib: the player's rig and BoneMenu, whose pages of elements the start presses as the player would.
using System;
using System.Collections.Generic;
using Il2CppSLZ.Marrow;
using UnityEngine;

namespace BoneLib
{
    public static class Player
    {
        public static RigManager RigManager { get; set; }
    }
}

namespace BoneLib.BoneMenu
{
    public class Page
    {
        public static Page Root { get; } = new Page("Root");
        public readonly string Name;
        public readonly List<Page> Pages = new List<Page>();
        public readonly List<Element> Elements = new List<Element>();

        private Page(string name) => Name = name;

        public Page CreatePage(string name, Color color)
        {
            var page = new Page(name);
            Pages.Add(page);
            return page;
        }

        public BoolElement CreateBool(string name, Color color, bool value, Action<bool> callback) =>
            Add(new BoolElement { ElementName = name, Value = value, Callback = callback });

        public FloatElement CreateFloat(string name, Color color, float value, float increment, float min, float max, Action<float> callback) =>
            Add(new FloatElement { ElementName = name, Value = value, Increment = increment, Min = min, Max = max, Callback = callback });

        public FunctionElement CreateFunction(string name, Color color, Action callback) =>
            Add(new FunctionElement { ElementName = name, Callback = callback });

        private T Add<T>(T element) where T : Element
        {
            Elements.Add(element);
            return element;
        }
    }

    public abstract class Element
    {
        public string ElementName;

        // A float element steps up for a direction of 1, down for -1.
        public abstract void Press(int direction);

        public override string ToString() => ElementName;
    }

    public class BoolElement : Element
    {
        public bool Value;
        internal Action<bool> Callback;

        public override void Press(int direction) => Callback(Value = !Value);

        public override string ToString() => $"{ElementName} {Value}";
    }

    public class FloatElement : Element
    {
        public float Value;
        internal float Increment, Min, Max;
        internal Action<float> Callback;

        public override void Press(int direction) => Callback(Value = Math.Clamp(Value + direction * Increment, Min, Max));

        public override string ToString() => $"{ElementName} {Value}";
    }

    public class FunctionElement : Element
    {
        internal Action Callback;

        public override void Press(int direction) => Callback();
    }
}
