/*
 * Keeps up to four editor panes in fixed slots (default, upper, left and upper-left) and tracks
 * which one is active. When the owner's split percentages change, UpdateHorizontalSplit and
 * UpdateVerticalSplit create or remove panes through ActuallyAddView and ActuallyRemoveView. Those
 * two methods fill or clear a slot, notify the owner, recompute split capabilities through
 * UpdateViews(owner) and request a new arrange. Text snapshot invalidations are marshalled onto
 * the editor's dispatcher and forwarded to every pane that exists. The split methods do nothing
 * until a view exists, so ClearSplits must first create the default view.
 */
namespace QuaneniaSoftware.Windows.Controls.SyntaxEditor.Implementation
{
    using System;
    using System.Collections.Generic;
    using QuaneniaSoftware.Text;
    using QuaneniaSoftware.Windows.Controls.SyntaxEditor.Primitives;
    using System.Windows;

    /// <summary>
    /// Manages views for a single <see cref="SyntaxEditor"/> instance.
    /// </summary>
    internal class EditorViewManager
    {
        /// <summary>
        /// Cleared when the default view is removed; the ActiveView getter then refills it from
        /// defaultView on the next read.
        /// </summary>
        private EditorView activeView;
        private EditorView leftView;
        private EditorView defaultView;
        private EditorView upperLeftView;
        private EditorView upperView;

        #region ActiveView
        /// <summary>
        /// Gets or sets the active view.
        /// </summary>
        internal EditorView ActiveView
        {
            // Reading this property has a side effect: when nothing is active it falls back to the
            // default view and flags it active. It returns null only when there is no default view
            // either.
            get
            {
                // When there is no active view, use the default view
                if (this.activeView == null)
                {
                    this.activeView = this.defaultView;
                    if (this.activeView != null)
                        this.activeView.IsActive = true;
                }
                return this.activeView;
            }
            set
            {
                // A null value is ignored, and assigning the view that is already active does
                // nothing, so IsActive is not toggled needlessly.
                if (value != null)
                {
                    // Make sure view has changed
                    if (this.activeView != value)
                    {
                        // The old view is deactivated before the new one is flagged active, and
                        // keyboard focus moves only if it was inside the old view, so switching
                        // panes never takes focus from an unrelated control.
                        EditorView oldView = this.activeView;
                        if (oldView != null)
                            oldView.IsActive = false;

                        this.activeView = value;
                        this.activeView.IsActive = true;

                        // Focus if the previous view had focus
                        if ((oldView != null) && (oldView.IsKeyboardFocusWithin))
                            this.activeView.Focus();
                    }
                }
            }
        }
        #endregion ActiveView

        #region AddView

        /// <summary>
        /// Adds a <see cref="EditorView"/>.
        /// </summary>
        /// <param name="owner">The <see cref="SyntaxEditor"/> that owns the <see cref="Primitives.EditorView"/>.</param>
        /// <param name="placement">The <see cref="EditorViewPlacement"/>.</param>
        private void ActuallyAddView(SyntaxEditor owner, EditorViewPlacement placement)
        {
            // Quit if the view already exists
            if (this.HasView(placement))
                return;

            // Reached only when the slot is empty; an existing pane is never replaced.
            EditorView newView = new EditorView(owner, placement);

            // Add new view
            switch (placement)
            {
                case EditorViewPlacement.Default:
                    this.defaultView = newView;
                    break;

                case EditorViewPlacement.Upper:
                    this.upperView = newView;
                    break;

                case EditorViewPlacement.Left:
                    this.leftView = newView;
                    break;

                case EditorViewPlacement.UpperLeft:
                    this.upperLeftView = newView;
                    break;

                default:
                    break;
            }

            // Notify owner
            owner.OnViewsChanged(newView, null);
            // Runs after the slot is filled so that the split checks in UpdateViews(owner) see the
            // new pane.
            this.UpdateViews(owner);

            // Raise event
            TextViewEventArgs eventArgs = new TextViewEventArgs(newView);
            // The opened event carries the new pane and names the owner as its source.
            eventArgs.RoutedEvent = SyntaxEditor.ViewOpenedEvent;
            eventArgs.Source = owner;
            owner.RaiseEvent(eventArgs);

            // Invalidate the editor so it can re-arrange its children
            owner.InvalidateArrange();
        }

        /// <summary>
        /// Removes a view.
        /// </summary>
        /// <param name="owner">The <see cref="SyntaxEditor"/> that owns the <see cref="Primitives.EditorView"/>.</param>
        /// <param name="placement">The <see cref="EditorViewPlacement"/>.</param>
        private void ActuallyRemoveView(SyntaxEditor owner, EditorViewPlacement placement)
        {
            // Remove existing view if present
            if (!this.HasView(placement))
                return;

            // The pane is deactivated before its slot is cleared, and activation moves elsewhere
            // before Shutdown is called.
            EditorView oldView = this.GetView(placement);
            oldView.IsActive = false;

            // Removing the default pane leaves no active view; removing any other pane hands
            // activation back to the default pane through the owner.
            if (oldView.Placement == EditorViewPlacement.Default)
                this.activeView = null;
            else
                owner.ActivateView(this.defaultView);

            oldView.Shutdown();

            switch (placement)
            {
                case EditorViewPlacement.Default:
                    this.defaultView = null;
                    break;

                case EditorViewPlacement.Upper:
                    this.upperView = null;
                    break;

                case EditorViewPlacement.Left:
                    this.leftView = null;
                    break;

                case EditorViewPlacement.UpperLeft:
                    this.upperLeftView = null;
                    break;

                default:
                    break;
            }

            // Notify owner
            owner.OnViewsChanged(null, oldView);
            this.UpdateViews(owner);

            owner.InvalidateArrange();
        }

        /// <summary>
        /// Gets the view at the specified placement.
        /// </summary>
        /// <param name="placement">The <see cref="EditorViewPlacement"/>.</param>
        internal EditorView GetView(EditorViewPlacement placement)
        {
            // Empty slots and placements outside the four cases both yield null, which HasView
            // relies on.
            switch (placement)
            {
                case EditorViewPlacement.Default:
                    return this.defaultView;
                case EditorViewPlacement.Upper:
                    return this.upperView;
                case EditorViewPlacement.Left:
                    return this.leftView;
                case EditorViewPlacement.UpperLeft:
                    return this.upperLeftView;
                default:
                    break;
            }

            return null;
        }
        #endregion

        #region InvalidateTextSnapshot
        /// <summary>
        /// The dispatcher comes from the active view's editor, so if no view can be made active,
        /// nothing is invalidated. Reading ActiveView here may also activate the default view as a
        /// side effect.
        /// </summary>
        internal void INTERNAL_InvalidateTextSnapshot(TextSnapshotRange range)
        {
            EditorView view = this.ActiveView;
            if (view == null)
                return;
            if (view.SyntaxEditor == null)
                return;
            DispatcherHelper.Invoke<object>(view.SyntaxEditor, (Action<object>)((obj) =>
                {
                    // A deleted range means a full invalidation of every existing pane, whatever
                    // document it shows.
                    if (range.IsDeleted)
                    {
                        if (this.upperLeftView != null)
                            this.upperLeftView.InvalidateAll();
                        if (this.upperView != null)
                            this.upperView.InvalidateAll();
                        if (this.leftView != null)
                            this.leftView.InvalidateAll();
                        if (this.defaultView != null)
                            this.defaultView.InvalidateAll();
                        return;
                    }

                    // Otherwise a pane is updated only when its current snapshot belongs to the
                    // same document as the range.
                    if ((this.upperLeftView != null) && (range.Snapshot.Document == this.upperLeftView.CurrentSnapshot.Document))
                        this.upperLeftView.INTERNAL_InvalidateTextSnapshot(range);
                    if ((this.upperView != null) && (range.Snapshot.Document == this.upperView.CurrentSnapshot.Document))
                        this.upperView.INTERNAL_InvalidateTextSnapshot(range);
                    if ((this.leftView != null) && (range.Snapshot.Document == this.leftView.CurrentSnapshot.Document))
                        this.leftView.INTERNAL_InvalidateTextSnapshot(range);
                    if ((this.defaultView != null) && (range.Snapshot.Document == this.defaultView.CurrentSnapshot.Document))
                        this.defaultView.INTERNAL_InvalidateTextSnapshot(range);
                }), null);
        }

        /// <summary>
        /// Passing the Deleted range forces the full-invalidation path for every pane.
        /// </summary>
        internal void InvalidateTextSnapshot()
        {
            this.INTERNAL_InvalidateTextSnapshot(TextSnapshotRange.Deleted);
        }

        /// <summary>
        /// Unlike the range overload, this forwards the new snapshot and text change to every
        /// existing pane without comparing documents.
        /// </summary>
        internal void INTERNAL_InvalidateTextSnapshot(TextSnapshotChangedEventArgs e)
        {
            EditorView view = this.ActiveView;
            if (view == null)
                return;
            if (view.SyntaxEditor == null)
                return;
            // The work runs through the editor's dispatcher, so panes are touched on its thread.
            DispatcherHelper.Invoke<object>(view.SyntaxEditor, (Action<object>)((obj) =>
                {
                    if (this.upperLeftView != null)
                        this.upperLeftView.INTERNAL_InvalidateTextSnapshot(e.NewSnapshot, e.TextChange);
                    if (this.upperView != null)
                        this.upperView.INTERNAL_InvalidateTextSnapshot(e.NewSnapshot, e.TextChange);
                    if (this.leftView != null)
                        this.leftView.INTERNAL_InvalidateTextSnapshot(e.NewSnapshot, e.TextChange);
                    if (this.defaultView != null)
                        this.defaultView.INTERNAL_InvalidateTextSnapshot(e.NewSnapshot, e.TextChange);
                }), null);
        }
        #endregion

        #region Splits
        /// <summary>
        /// Adds, moves or removes the horizontal split based on the owner's horizontal split percentage.
        /// </summary>
        internal void UpdateHorizontalSplit(SyntaxEditor owner)
        {
            // At most one of these flags ends up true, so each call raises at most one split
            // event.
            bool splitCreated = false;
            bool splitMoved = false;
            bool splitRemoved = false;

            // No split can be created before any view exists.
            if (!this.HasViews)
                return;

            // Any nonzero percentage means a split is wanted. If one already exists, only its
            // position changes.
            if (owner.HorizontalSplitPercentage != 0)
            {
                if (!this.HasHorizontalSplit)
                {
                    splitCreated = true;
                    this.ActuallyAddView(owner, EditorViewPlacement.Upper);
                    // With a vertical split already present, a horizontal split needs a fourth
                    // pane. For example, if the default and left panes exist, a nonzero percentage
                    // adds the upper and upper-left panes.
                    if (this.HasVerticalSplit)
                        this.ActuallyAddView(owner, EditorViewPlacement.UpperLeft);
                }
                else
                    splitMoved = true;
            }
            else
            {
                // A zero percentage always takes this path. ActuallyRemoveView returns early for
                // slots that are already empty.
                splitRemoved = true;
                if (this.HasVerticalSplit)
                    this.ActuallyRemoveView(owner, EditorViewPlacement.UpperLeft);
                this.ActuallyRemoveView(owner, EditorViewPlacement.Upper);
            }

            // Raise added, moved or removed event
            if (splitCreated)
            {
                // Each new upper pane starts at the scroll position of the pane below it in the
                // same column: upper copies default, and upper-left copies left.
                this.GetView(EditorViewPlacement.Upper).FirstVisiblePosition = this.GetView(EditorViewPlacement.Default).FirstVisiblePosition;
                if (this.HasVerticalSplit)
                    this.GetView(EditorViewPlacement.UpperLeft).FirstVisiblePosition = this.GetView(EditorViewPlacement.Left).FirstVisiblePosition;

                owner.RaiseEvent(new RoutedEventArgs(SyntaxEditor.ViewSplitAddedEvent, owner));
            }
            else if (splitMoved)
                owner.RaiseEvent(new RoutedEventArgs(SyntaxEditor.ViewSplitMovedEvent, owner));
            else if (splitRemoved)
                owner.RaiseEvent(new RoutedEventArgs(SyntaxEditor.ViewSplitRemovedEvent, owner));
        }

        /// <summary>
        /// Adds, moves or removes the vertical split based on the owner's vertical split percentage.
        /// </summary>
        internal void UpdateVerticalSplit(SyntaxEditor owner)
        {
            bool splitCreated = false;
            bool splitMoved = false;
            bool splitRemoved = false;

            if (!this.HasViews)
                return;

            // This mirrors UpdateHorizontalSplit, with left taking the place of upper.
            if (owner.VerticalSplitPercentage != 0)
            {
                if (!this.HasVerticalSplit)
                {
                    splitCreated = true;
                    this.ActuallyAddView(owner, EditorViewPlacement.Left);
                    // When a horizontal split exists, the fourth pane (upper-left) is added along
                    // with the left pane.
                    if (this.HasHorizontalSplit)
                        this.ActuallyAddView(owner, EditorViewPlacement.UpperLeft);
                }
                else
                    splitMoved = true;
            }
            else
            {
                splitRemoved = true;
                if (this.HasHorizontalSplit)
                    this.ActuallyRemoveView(owner, EditorViewPlacement.UpperLeft);
                this.ActuallyRemoveView(owner, EditorViewPlacement.Left);
            }

            // Raise added, moved or removed event
            if (splitCreated)
            {
                // New left-column panes copy the pane to their right in the same row: left copies
                // default, and upper-left copies upper.
                this.GetView(EditorViewPlacement.Left).FirstVisiblePosition = this.GetView(EditorViewPlacement.Default).FirstVisiblePosition;
                if (this.HasHorizontalSplit)
                    this.GetView(EditorViewPlacement.UpperLeft).FirstVisiblePosition = this.GetView(EditorViewPlacement.Upper).FirstVisiblePosition;

                owner.RaiseEvent(new RoutedEventArgs(SyntaxEditor.ViewSplitAddedEvent, owner));
            }
            else if (splitMoved)
                owner.RaiseEvent(new RoutedEventArgs(SyntaxEditor.ViewSplitMovedEvent, owner));
            else if (splitRemoved)
                owner.RaiseEvent(new RoutedEventArgs(SyntaxEditor.ViewSplitRemovedEvent, owner));
        }
        #endregion

        #region Views

        /// <summary>
        /// Invalidates all views.
        /// </summary>
        internal void InvalidateViews()
        {
            // Each of these loops walks a fresh snapshot from Views in the order upper-left,
            // upper, left, default.
            foreach (var view in this.Views)
                view.Invalidate();
        }

        /// <summary>
        /// Refreshes all views.
        /// </summary>
        internal void RefreshViews()
        {
            foreach (var view in this.Views)
                view.Refresh();
        }

        /// <summary>
        /// Resets all views.
        /// </summary>
        internal void ResetViews()
        {
            foreach (var view in this.Views)
                view.Reset();
        }

        /// <summary>
        /// Update the views.
        /// </summary>
        internal void UpdateViews()
        {
            // Each pane's cache is cleared first; the full invalidation that follows then works
            // from empty caches.
            foreach (var view in this.Views)
                view.INTERNAL_ClearCache();

            this.InvalidateTextSnapshot();
        }

        /// <summary>
        /// Closes all splits, or creates the default view when there are no views.
        /// </summary>
        internal void ClearSplits(SyntaxEditor owner)
        {
            // Ensure a default view exists
            if (!this.HasViews)
            {
                // With no panes at all, this call only creates the default view and raises its
                // opened event.
                this.ActuallyAddView(owner, EditorViewPlacement.Default);
                return;
            }

            // The default pane is kept. Each removal hands activation back to it.
            if (this.HasView(EditorViewPlacement.Upper))
                this.ActuallyRemoveView(owner, EditorViewPlacement.Upper);
            if (this.HasView(EditorViewPlacement.UpperLeft))
                this.ActuallyRemoveView(owner, EditorViewPlacement.UpperLeft);
            if (this.HasView(EditorViewPlacement.Left))
                this.ActuallyRemoveView(owner, EditorViewPlacement.Left);
        }

        /// <summary>
        /// Resets the splits of the specified owner.
        /// </summary>
        internal void ResetSplits(SyntaxEditor owner)
        {
            // Behaves exactly like ClearSplits.
            this.ClearSplits(owner);
        }

        /// <summary>
        /// Update the views with the specified parameters.
        /// </summary>
        internal void UpdateViews(bool updatePlacementLayout, bool updateNonPlacementLayout)
        {
            // Both flags are passed through unchanged to every pane.
            foreach (var view in this.Views)
                view.InvalidateLayout(updatePlacementLayout, updateNonPlacementLayout);
        }

        /// <summary>
        /// Update the split capabilities of the views and the owner's split percentages.
        /// </summary>
        internal void UpdateViews(SyntaxEditor owner)
        {
            // The default pane may offer a split only when the owner allows that direction and no
            // split percentage is set. For example, CanSplitHorizontally true with a percentage of
            // 0.3 gives false.
            EditorView view = this.defaultView;
            if (view != null)
            {
                view.CanSplitHorizontally = owner.CanSplitHorizontally && (owner.HorizontalSplitPercentage == 0);
                view.CanSplitVertically = owner.CanSplitVertically && (owner.VerticalSplitPercentage == 0);
            }

            // If the owner no longer allows a direction but that split's pane still exists, the
            // percentage is reset to zero.
            if ((!owner.CanSplitHorizontally) && (this.HasHorizontalSplit))
                owner.HorizontalSplitPercentage = 0;

            if ((!owner.CanSplitVertically) && (this.HasVerticalSplit))
                owner.VerticalSplitPercentage = 0;
        }

        private bool HasView(EditorViewPlacement placement)
        {
            return (this.GetView(placement) != null);
        }

        /// <summary>
        /// A horizontal split is present exactly when the upper slot is filled, and a vertical
        /// split when the left slot is filled.
        /// </summary>
        private bool HasHorizontalSplit { get { return HasView(EditorViewPlacement.Upper); } }
        private bool HasVerticalSplit { get { return HasView(EditorViewPlacement.Left); } }
        /// <summary>
        /// All four slots are checked, not only the default one.
        /// </summary>
        private bool HasViews { get { return ((this.defaultView != null) || (this.leftView != null) || (this.upperView != null) || (this.upperLeftView != null)); } }
        #endregion

        /// <summary>
        /// A new list is built on each read, so callers may change it without affecting the slots;
        /// panes appear as upper-left, upper, left, default.
        /// </summary>
        internal ICollection<EditorView> Views
        {
            get
            {
                var list = new List<EditorView>();

                if (this.upperLeftView != null)
                    list.Add(this.upperLeftView);

                if (this.upperView != null)
                    list.Add(this.upperView);

                if (this.leftView != null)
                    list.Add(this.leftView);

                if (this.defaultView != null)
                    list.Add(this.defaultView);

                return list;
            }
        }
    }
}
