// Stands in for the Slate cutscene sequencer's types that the game's SkillTrack names: the
// attributes that label a track in Slate's editor, and the base classes of an action track and of
// an actor group. No cutscene plays here.
using System;
using UnityEngine;

namespace Slate
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NameAttribute : Attribute
    {
        public readonly string name;

        public NameAttribute(string name) => this.name = name;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        public readonly string category;

        public CategoryAttribute(string category) => this.category = category;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DescriptionAttribute : Attribute
    {
        public readonly string description;

        public DescriptionAttribute(string description) => this.description = description;
    }

    /// <summary>The group types a track can be added to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AttachableAttribute : Attribute
    {
        public readonly Type[] types;

        public AttachableAttribute(params Type[] types) => this.types = types;
    }

    public abstract class ActionTrack : MonoBehaviour { }

    public class ActorGroup : MonoBehaviour { }
}
