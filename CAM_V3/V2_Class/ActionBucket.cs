/*
 * Keeps a list of owner-tagged actions. Run copies the list under the lock and calls each action
 * outside it, so an action may push new actions without deadlocking, and those run only on the
 * next Run.
 */
using System;
using System.Collections.Generic;
using CAMV2.Hardware.Detect;

namespace CAMV2.V2_Class
{
    /// <summary>Actions pushed by controls (each with its owner), all run again when a setting of the look changes.</summary>
    public class ActionBucket
    {
        private readonly List<KeyValuePair<object, Action>> _actions = new List<KeyValuePair<object, Action>>();

        public void PushAction(object owner, Action action)
        {
            lock (_actions)
                _actions.Add(new KeyValuePair<object, Action>(owner, action));
        }

        public void Run()
        {
            KeyValuePair<object, Action>[] actions;
            lock (_actions)
                actions = _actions.ToArray();
            foreach (var item in actions)
            {
                try
                {
                    item.Value();
                }
                catch (Exception ex)
                {
                    // A throwing action is logged and skipped, and the remaining actions still
                    // run.
                    GlobalMessageQueue.PostExceptionMessage("action bucket run fail", ex);
                }
            }
        }
    }
}
