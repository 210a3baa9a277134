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
        public static Page Root { get; } = new Page { Name = "Root" };
        public string Name;
        public readonly List<Page> Pages = new List<Page>();
        public readonly List<Element> Elements = new List<Element>();

        /// <summary>
        /// The color is ignored by every Create method in this stub, whereas BoneLib gives the page
        /// or element that color.
        /// </summary>
        public Page CreatePage(string name, Color color)
        {
            var page = new Page { Name = name };
            Pages.Add(page);
            return page;
        }

        public Element CreateBool(string name, Color color, bool value, Action<bool> callback) =>
            Add(new Element { ElementName = name, Press = _ => callback(value = !value), Shown = () => value });

        // A float element steps up for a direction of 1, down for -1, staying within its min and max.
        public FloatElement CreateFloat(string name, Color color, float value, float increment, float min, float max, Action<float> callback)
        {
            var element = new FloatElement { ElementName = name, Value = value };
            element.Press = direction => callback(element.Value = Math.Clamp(element.Value + direction * increment, min, max));
            element.Shown = () => element.Value;
            return Add(element);
        }

        public Element CreateFunction(string name, Color color, Action callback) =>
            Add(new Element { ElementName = name, Press = _ => callback() });

        private T Add<T>(T element) where T : Element
        {
            Elements.Add(element);
            return element;
        }
    }

    public class Element
    {
        public string ElementName;
        internal Action<int> Press;
        internal Func<object> Shown = () => "";

        public override string ToString() => $"{ElementName} {Shown()}".TrimEnd();
    }

    public class FloatElement : Element
    {
        public float Value;
    }
}
