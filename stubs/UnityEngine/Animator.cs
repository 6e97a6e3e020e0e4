// Stand-in for the game engine's API: the animator. The current state is the last one played;
// the host may give states a length and a next state, transitions on bool parameters and state
// behaviours, whose OnStateExit runs whenever their state is left.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AnimationClip : Object { }

    /// <summary>A state of the host's making: how long it plays, where it goes then, and what leaves it on a bool.</summary>
    public sealed class AnimatorState
    {
        internal float length;
        internal string next;
        internal readonly List<(string parameter, bool value, string to)> transitions = new List<(string, bool, string)>();
        internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    }

    public class Animator : Component
    {
        /// <summary>The states, shared by the copies Instantiate makes, as the engine shares a controller.</summary>
        public Dictionary<string, AnimatorState> states = new Dictionary<string, AnimatorState>();
        [System.NonSerialized] string current = "";
        [System.NonSerialized] float time;
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>Host setup: the first state added is where the animator starts.</summary>
        public Animator AddState(string name, float length = 0, string next = null, params StateMachineBehaviour[] behaviours)
        {
            var state = new AnimatorState { length = length, next = next };
            state.behaviours.AddRange(behaviours);
            if (states.Count == 0 && current == "") current = name;
            states[name] = state;
            return this;
        }

        /// <summary>Host setup: leave state from for state to when the bool parameter takes value.</summary>
        public Animator AddTransition(string from, string parameter, bool value, string to)
        {
            states[from].transitions.Add((parameter, value, to));
            return this;
        }

        public void Play(string stateName) => Enter(stateName);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = current };

        internal void Tick(float deltaTime)
        {
            if (!states.TryGetValue(current, out AnimatorState state)) return;
            foreach ((string parameter, bool value, string to) in state.transitions)
                if (GetBool(parameter) == value) { Enter(to); return; }
            time += deltaTime;
            if (state.length > 0 && time >= state.length && state.next != null) Enter(state.next);
        }

        void Enter(string stateName)
        {
            if (stateName == current) return;
            string left = current;
            current = stateName;
            time = 0;
            if (states.TryGetValue(left, out AnimatorState old))
                foreach (StateMachineBehaviour b in old.behaviours)
                    b.OnStateExit(this, new AnimatorStateInfo { state = left }, 0);
        }
    }
}
