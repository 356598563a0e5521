/*
 * Turns changes in integer player-preference fields into achievement submissions, queued on one
 * shared delegate that is flushed at most every 5 seconds once the achievement sync callback has
 * fired. Types A, B and C wrap a single observable int, one element of an int array and one cell
 * of a 2D int array; B and C drop notifications for other indices, and all of them pass the value
 * to ObservableRoot.onchange. That method either schedules a one-shot unlock when the value
 * reaches its maximum, or, when incremental, schedules an increment of the difference from the
 * synced progress. Each root keeps at most one pending task. LateUpdate also loads achievements
 * the first time sign-in is seen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AchievmentPlayerPref : MonoBehaviour
{
    public bool debug;
    /// <summary>
    /// Starts as an empty lambda so the flush in LateUpdate can invoke it without a null check; it
    /// is reset the same way after each flush.
    /// </summary>
    private event System.Action toSchedule = () => { };
    [System.Serializable]
    public class A : ObservableRoot
    {
        public ScriptFieldIntObservable preference;
    }
    [System.Serializable]
    public class B : ObservableRoot
    {
        public ScriptFieldPlayerPreferenceArrayInt preference;
        public int index;
        /// <summary>
        /// Only the element this entry watches passes; a change to any other index of the same
        /// array is ignored.
        /// </summary>
        public void onchange(int index, int v)
        {
            if (this.index != index)
                return;
            onchange(v);
        }
    }
    [System.Serializable]
    public class C : ObservableRoot
    {
        public ScriptFieldPlayerPreferenceArray2DInt preference;
        public int index1;
        public int index2;
        /// <summary>
        /// Both indices must match, so one entry reacts to exactly one cell of the 2D array.
        /// </summary>
        public void onchange(int index1, int index2, int v)
        {
            if (this.index1 != index1 || this.index2 != index2)
                return;
            onchange(v);
        }
    }
    public class ObservableRoot
    {
        [achievment]
        public string achievment;
        /// <summary>
        /// For non-incremental achievements this is the unlock threshold; for incremental ones it
        /// caps the progress that is reported.
        /// </summary>
        public int maximum = 1;
        public bool incremental;
        public bool debug;
        /// <summary>
        /// Raw values are divided by this with integer division: 25 with step 10 gives 2; a step of
        /// 0 throws DivideByZeroException.
        /// </summary>
        public int step = 1;
        /// <summary>
        /// Remembers the task this root last queued so the next change can remove it, leaving only
        /// the newest value pending.
        /// </summary>
        private System.Action exTask;
        public void onchange(int v)
        {
            int val = v / step;
            if (debug && AchievmentPlayerPref.shared.debug)
                Debug.Log(achievment+" nouvelle valeur : "+val);
            // A non-incremental value below maximum matches neither branch, so nothing is
            // scheduled.
            if (val >= maximum && !incremental)
            {
                if (debug && AchievmentPlayerPref.shared.debug)
                    Debug.Log("SCHEDULE : Envoie de l'achievment non incrémental : " + achievment + " => " + val);
                AchievmentPlayerPref.shared.unSchedule(exTask);
                exTask = () =>
                {
                    if (debug && AchievmentPlayerPref.shared.debug)
                        Debug.Log("Envoie de l'achievment non incrémental : " + achievment + " => " + val);
                    PluginScript.Instance.submitAchievement(achievment);
                };
                AchievmentPlayerPref.shared.schedule(exTask);
            }
            else if (incremental)
            {
                if (debug && AchievmentPlayerPref.shared.debug)
                    Debug.Log("on veut probablement envoyer un achievment : " + achievment + " => " + val);
                AchievmentPlayerPref.shared.unSchedule(exTask);
                // The task sends only when a synced step for this achievement exists, and sends
                // just the gap: maximum 10, val 7, synced 3 sends 4 and stores 7; val 15 is capped
                // to 10, so it sends 7; a synced value already at or above the capped value sends
                // nothing. val is the value captured when the change happened.
                exTask = () =>
                {
                    if (CollectionEventManager.achievments_step.ContainsKey(achievment))
                    {
                        if (debug && AchievmentPlayerPref.shared.debug)
                            Debug.Log("on teste un achievment : " + achievment + " => " + val + " (synchronised value : " + CollectionEventManager.achievments_step[achievment] + " max=" + maximum + ") ");
                        if (CollectionEventManager.achievments_step[achievment] < Mathf.Min(maximum, val))
                        {
                            if (debug && AchievmentPlayerPref.shared.debug)
                                Debug.Log("on envoie un achievment : " + achievment + " => " + val + " (synchronised value : " + CollectionEventManager.achievments_step[achievment]+" max="+maximum+") ");
                            PluginScript.Instance.submitAchievementIncrement(achievment, Mathf.Max(0,Mathf.Min(maximum, val) - CollectionEventManager.achievments_step[achievment]));
                            CollectionEventManager.achievments_step[achievment] = Mathf.Min(maximum, val);
                        }
                    }
                };
                AchievmentPlayerPref.shared.schedule(exTask);
            }
        }
    }
    public GameObject defaultObservable;
    public List<A> observers;
    public List<B> observersArrayInt;
    public List<C> observersArray2DInt;
    private static AchievmentPlayerPref instance;
    /// <summary>
    /// Lazily finds a scene instance when Awake has not yet registered one, so roots can reach the
    /// queue from any change callback.
    /// </summary>
    public static AchievmentPlayerPref shared
    {
        get
        {
            if (instance == null)
                instance = GameObject.FindObjectOfType<AchievmentPlayerPref>();
            return instance;
        }
    }
    void Awake()
    {
        // A second instance destroys itself and its GameObject, keeping the first as the only
        // queue.
        if (instance != null && instance!=this)
        {
            GameObject.Destroy(this);
            GameObject.Destroy(gameObject);
            return;
        }
        GameObject.DontDestroyOnLoad(this);
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Subscribes to sync and wires each configured entry to its preference; A uses
        // addObserver, B and C add their index-filtering overloads to the onchange event.
        CollectionEventManager.onAchievmentsSync += onSync;
        foreach (A a in observers)
        {
            a.preference.f.addObserver(a.onchange);
        }
        foreach (B b in observersArrayInt)
        {
            b.preference.f.onchange += b.onchange;
        }
        foreach (C c in observersArray2DInt)
        {
            c.preference.f.onchange += c.onchange;
        }
    }
    /// <summary>
    /// Stays false until the sync callback fires; until then tasks only accumulate and none are
    /// run.
    /// </summary>
    bool synchronised;
    private void onSync()
    {
        synchronised = true;
    }
    private void schedule(System.Action task)
    {
        toSchedule += task;
    }
    private void unSchedule(System.Action task)
    {
        toSchedule -= task;
    }
    float lastcheck;
    bool signedin;
    void LateUpdate()
    {
        // Throttles the flush and the sign-in check to once per 5 seconds of game time.
        if (Time.time - lastcheck < 5)
            return;
        lastcheck = Time.time;
        if (synchronised)
        {
            // Runs every queued task once, then clears the queue, so a task runs at most once even
            // if its root never replaces it.
            toSchedule();
            toSchedule = () => { };
        }
        // signedin is never set back to false here, so achievements are loaded only on the first
        // signed-out to signed-in transition.
        bool signedInNow = AndroidPlugin.GameServices.isSignedIn();
        if(signedInNow && !signedin)
        {            
            signedin = signedInNow;
            if(signedInNow)
                AndroidPlugin.GameServices.Achievements.load();
        }
    }
}
