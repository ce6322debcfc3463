// Stand-in for AndroidX.Fragment (AndroidX.Fragment.App), written from this app's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    /// <summary>An activity hosting fragments: its lifecycle moves its fragments' lifecycle.</summary>
    public class FragmentActivity : Activity
    {
        private FragmentManager fragments;

        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this, null);

        public override void OnBackPressed()
        {
            if (SupportFragmentManager.BackStackEntryCount > 0)
                SupportFragmentManager.PopBackStackImmediate();
            else
                base.OnBackPressed();
        }

        internal override void HostStateChanged()
            => SupportFragmentManager.SetHostState(State switch { Stage.Created => 2, Stage.Started => 3, Stage.Resumed => 4, _ => 0 });
        internal override void ExecutePendingFragments() => SupportFragmentManager.ExecutePendingTransactions();

        internal override void DeliverResult(object target, int requestCode, Result resultCode, Intent data)
        {
            if (target is Fragment fragment)
                fragment.OnActivityResult(requestCode, (int)resultCode, data);
            else
                base.DeliverResult(target, requestCode, resultCode, data);
        }

        internal override void DispatchFragmentsMenu(IMenu menu) => SupportFragmentManager.DispatchMenu(menu, MenuInflater);
        internal override bool DispatchFragmentsItem(IMenuItem item) => SupportFragmentManager.DispatchItem(item);
    }

    /// <summary>
    /// A fragment. States: 0 none, 1 created, 2 view created, 3 started, 4 resumed; its manager moves it to
    /// the host's state.
    /// </summary>
    public class Fragment : Java.Lang.Object
    {
        private FragmentManager child;
        internal int State;
        internal FragmentManager Manager;
        internal ViewGroup ContainerView;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Bundle Arguments { get; set; }
        public FragmentActivity Activity => Manager?.Activity;
        public Context Context => Activity;
        public Resources Resources => (Context ?? throw new Java.Lang.IllegalStateException("Fragment " + GetType().Name + " not attached to a context.")).Resources;
        public View View { get; private set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ParentFragmentManager => Manager;
        public FragmentManager ChildFragmentManager => child ??= new FragmentManager(Activity, this);
        public Fragment ParentFragment => Manager?.Parent;
        /// <summary>
        /// After a Remove or Replace kept for the back stack, the fragment stays at state 1 with
        /// its manager, so this stays true, unlike AndroidX, where a removed fragment is no longer
        /// added.
        /// </summary>
        public bool IsAdded => Manager != null && State > 0;
        public bool IsResumed => State == 4;
        public bool IsHidden { get; internal set; }
        public bool IsVisible => IsAdded && !IsHidden && View != null;
        /// <summary>
        /// True for a fragment that was never added and false after removal, unlike AndroidX, where
        /// only a detach transaction makes it true.
        /// </summary>
        public bool IsDetached => Manager == null;
        public bool HasOptionsMenu { get; set; }
        public virtual bool UserVisibleHint { get; set; } = true;
        public bool RetainInstance { get; set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(Activity);

        public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + GetType().Name + " not attached to an activity.");
        public Context RequireContext() => RequireActivity();
        public string GetString(int resId) => Resources.GetString(resId);
        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;

        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => ActivityStack.Start(intent, RequireActivity(), this, requestCode);
        /// <summary>
        /// Every permission comes back granted on the UI thread and no dialog is shown, unlike
        /// AndroidX, where the user's answer decides each result.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
            => DeviceRuntime.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>Moves this fragment up or down to the target state, one step at a time.</summary>
        internal void MoveTo(int target)
        {
            while (State < target)
            {
                switch (State)
                {
                    case 0:
                        OnAttach(Activity);
                        OnCreate(null);
                        break;
                    case 1:
                        var container = ContainerView ?? (Id == 0 ? null : Manager.FindContainer(Id, this));
                        View = OnCreateView(new LayoutInflater(Activity), container, null);
                        if (View != null && container != null && View.Parent == null)
                            container.AddView(View);
                        if (View != null && IsHidden)
                            View.Visibility = ViewStates.Gone;
                        if (View != null)
                            OnViewCreated(View, null);
                        OnActivityCreated(null);
                        OnViewStateRestored(null);
                        break;
                    case 2:
                        OnStart();
                        break;
                    case 3:
                        OnResume();
                        break;
                }
                State++;
                child?.SetHostState(State);
            }
            while (State > target)
            {
                child?.SetHostState(State - 1);
                switch (State)
                {
                    case 4: OnPause(); break;
                    case 3: OnStop(); break;
                    case 2:
                        OnDestroyView();
                        (View?.Parent as ViewGroup)?.RemoveView(View);
                        View = null;
                        break;
                    case 1:
                        OnDestroy();
                        OnDetach();
                        break;
                }
                State--;
            }
        }
    }

    /// <summary>Keeps the fragments of one host (an activity, or a fragment's children), their transactions and back stack.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly List<Fragment> added = new List<Fragment>();
        private readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();
        private readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
        private int hostState;

        internal FragmentManager(FragmentActivity activity, Fragment parent) { Activity = activity; Parent = parent; }
        internal FragmentActivity Activity { get; }
        internal Fragment Parent { get; }

        public IList<Fragment> Fragments => added.ToList();
        public int BackStackEntryCount => backStack.Count;
        /// <summary>Raised after an entry is added to or popped from the back stack.</summary>
        public event EventHandler BackStackChanged;
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.Id == id) ?? added.LastOrDefault(f => f.View?.Id == id);
        public Fragment FindFragmentByTag(string tag) => added.LastOrDefault(f => f.Tag == tag);
        public void PopBackStack() => DeviceRuntime.Post(() => PopBackStackImmediate());

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (backStack.Count == 0)
                return false;
            var transaction = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            transaction.Reverse();
            BackStackChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public bool ExecutePendingTransactions()
        {
            var any = pending.Count > 0;
            while (pending.Count > 0)
            {
                var transaction = pending[0];
                pending.RemoveAt(0);
                transaction.Run();
                if (transaction.OnBackStack)
                {
                    backStack.Add(transaction);
                    BackStackChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            return any;
        }

        internal void Enqueue(FragmentTransaction transaction)
        {
            pending.Add(transaction);
            DeviceRuntime.Post(() => ExecutePendingTransactions());
        }

        internal ViewGroup FindContainer(int id, Fragment fragment)
        {
            var root = Parent != null ? Parent.View : Activity.FindViewById(Android.Resource.Id.Content);
            return root?.FindViewById(id) as ViewGroup
                ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + id.ToString("x") + " (" + DeviceRuntime.ResourceName(id) + ") for fragment " + fragment.GetType().Name);
        }

        internal void Attach(Fragment fragment, int containerId, ViewGroup container, string tag)
        {
            fragment.Manager = this;
            fragment.Id = containerId;
            fragment.ContainerView = container;
            fragment.Tag = tag ?? fragment.Tag;
            if (!added.Contains(fragment))
                added.Add(fragment);
            fragment.MoveTo(hostState);
            InvalidateMenu(fragment);
        }

        internal void Detach(Fragment fragment, bool keep)
        {
            added.Remove(fragment);
            fragment.MoveTo(keep ? 1 : 0);
            InvalidateMenu(fragment);
        }

        /// <summary>As on a phone, a fragment with an options menu coming or going rebuilds the menu.</summary>
        private void InvalidateMenu(Fragment fragment)
        {
            if (fragment.HasOptionsMenu)
                Activity?.InvalidateOptionsMenu();
        }

        internal void SetHostState(int state)
        {
            hostState = state;
            foreach (var fragment in added.ToList())
                fragment.MoveTo(state);
        }

        internal void DispatchMenu(IMenu menu, MenuInflater inflater)
        {
            foreach (var fragment in added.Where(f => f.HasOptionsMenu && !f.IsHidden).ToList())
                fragment.OnCreateOptionsMenu(menu, inflater);
        }

        internal bool DispatchItem(IMenuItem item) => added.Where(f => f.HasOptionsMenu && !f.IsHidden).ToList().Any(f => f.OnOptionsItemSelected(item));
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private enum Kind { Add, Replace, Remove, Hide, Show }
        private readonly List<(Kind Kind, int Container, Fragment Fragment, string Tag, List<Fragment> Removed)> ops = new List<(Kind, int, Fragment, string, List<Fragment>)>();
        private readonly FragmentManager manager;
        private bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
        internal bool OnBackStack { get; private set; }

        private FragmentTransaction Op(Kind kind, int container, Fragment fragment, string tag) { ops.Add((kind, container, fragment, tag, new List<Fragment>())); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op(Kind.Add, containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(Kind.Add, containerViewId, fragment, tag);
        public FragmentTransaction Add(Fragment fragment, string tag) => Op(Kind.Add, 0, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op(Kind.Replace, containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op(Kind.Replace, containerViewId, fragment, tag);
        public FragmentTransaction Remove(Fragment fragment) => Op(Kind.Remove, 0, fragment, null);
        public FragmentTransaction Hide(Fragment fragment) => Op(Kind.Hide, 0, fragment, null);
        public FragmentTransaction Show(Fragment fragment) => Op(Kind.Show, 0, fragment, null);
        /// <summary>
        /// The name is dropped here, unlike AndroidX, which keeps it on the back stack entry.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) { OnBackStack = true; return this; }
        /// <summary>
        /// Animations are ignored, unlike AndroidX, which plays them when the transaction runs.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;

        /// <summary>Queued: runs on the UI thread after the current handler (or when the activity starts).</summary>
        public int Commit()
        {
            if (committed)
                throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            manager.Enqueue(this);
            // Always 0 in this stub, unlike AndroidX, which returns the back stack entry's
            // identifier after AddToBackStack and a negative number otherwise.
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();
        /// <summary>
        /// Runs at once with no check for a second commit or for AddToBackStack, and never joins
        /// the back stack, unlike AndroidX, which throws in both cases.
        /// </summary>
        public void CommitNow() { committed = true; Run(); }
        public void CommitNowAllowingStateLoss() => CommitNow();

        private static void SetHidden(Fragment fragment, bool hidden)
        {
            fragment.IsHidden = hidden;
            if (fragment.View != null)
                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            fragment.OnHiddenChanged(hidden);
        }

        internal void Run()
        {
            foreach (var op in ops)
            {
                switch (op.Kind)
                {
                    case Kind.Replace:
                        foreach (var old in manager.Fragments.Where(f => f.Id == op.Container && f != op.Fragment))
                        {
                            op.Removed.Add(old);
                            manager.Detach(old, OnBackStack);
                        }
                        manager.Attach(op.Fragment, op.Container, null, op.Tag);
                        break;
                    case Kind.Add: manager.Attach(op.Fragment, op.Container, null, op.Tag); break;
                    case Kind.Remove: manager.Detach(op.Fragment, OnBackStack); break;
                    case Kind.Hide: SetHidden(op.Fragment, true); break;
                    case Kind.Show: SetHidden(op.Fragment, false); break;
                }
            }
        }

        /// <summary>Undoes the transaction (back stack pop).</summary>
        internal void Reverse()
        {
            foreach (var op in Enumerable.Reverse(ops))
            {
                switch (op.Kind)
                {
                    case Kind.Add:
                    case Kind.Replace:
                        manager.Detach(op.Fragment, false);
                        foreach (var old in op.Removed)
                            manager.Attach(old, old.Id, old.ContainerView, old.Tag);
                        break;
                    case Kind.Remove: manager.Attach(op.Fragment, op.Fragment.Id, op.Fragment.ContainerView, op.Fragment.Tag); break;
                    case Kind.Hide: SetHidden(op.Fragment, false); break;
                    case Kind.Show: SetHidden(op.Fragment, true); break;
                }
            }
        }
    }

    /// <summary>Pages that are fragments, added to the ViewPager through the given fragment manager.</summary>
    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public const int BehaviorSetUserVisibleHint = 0;
        public const int BehaviorResumeOnlyCurrentFragment = 1;
        private readonly FragmentManager manager;

        protected FragmentPagerAdapter(FragmentManager fm) { manager = fm; }
        /// <summary>
        /// The behavior is ignored, so fragments off the current page are resumed too, unlike
        /// AndroidX, where BehaviorResumeOnlyCurrentFragment holds them at started.
        /// </summary>
        protected FragmentPagerAdapter(FragmentManager fm, int behavior) { manager = fm; }

        public abstract Fragment GetItem(int position);
        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            // GetItem is called for every page, unlike AndroidX, which first looks for a fragment
            // already in the manager under this tag and reuses it.
            manager.Attach(fragment, container.Id, container, "android:switcher:" + container.Id + ":" + GetItemId(position));
            return fragment;
        }

        /// <summary>
        /// The fragment is destroyed and dropped from the manager, unlike AndroidX's
        /// FragmentPagerAdapter, which only detaches it and keeps the instance to reattach.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => manager.Detach((Fragment)@object, false);
        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    /// <summary>
    /// Behaves the same as FragmentPagerAdapter here, unlike AndroidX, which saves each removed
    /// page's state and restores it when the page returns.
    /// </summary>
    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }
        protected FragmentStatePagerAdapter(FragmentManager fm, int behavior) : base(fm, behavior) { }
    }
}
