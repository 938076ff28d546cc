/*
 * Hosts content in a template presenter and, on each content change, replays the storyboard of a
 * transition visual state. OnApplyTemplate finds the presenter and subscribes to that storyboard's
 * Completed event. OnContentChanged swaps the content and starts the transition, and Completed
 * returns the control to the normal content state. The shared isInTransition flag keeps a running
 * transition from restarting.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using EControl.Util;

namespace EControl
{
    [TemplatePart(Name = CurrentContentPart, Type = typeof(ContentControl))]
    public class TransitionControl : ContentControl
    {
        #region Fields

        private const String CurrentContentPart = "CurrentContentPart";
        private ContentPresenter currentContentPart;
        /// <summary>
        /// Set when a transition starts; it is cleared only by the Completed handler or when the
        /// template is reapplied.
        /// </summary>
        private bool isInTransition;

        #endregion Fields

        #region Constructors
        static TransitionControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TransitionControl),
            new FrameworkPropertyMetadata(typeof(TransitionControl)));
        }
        #endregion Constructors

        #region Public Methods
        public override void OnApplyTemplate()
        {
            // Reapplying the template during a transition resets the state and the flag, so the
            // next content change can animate again.
            if (isInTransition)
            {
                UnHookCompletedTransition();
            }
            base.OnApplyTemplate();
            // If the template has no presenter with this name, content changes neither update the
            // presenter nor animate.
            currentContentPart = GetTemplateChild(CurrentContentPart) as ContentPresenter;
            if (currentContentPart != null)
            {
                currentContentPart.Content = this.Content;
            }
            var transition = GetTransition(TransitionBuilder.NormalTransition);

            if (transition != null)
            {
                // Removing the handler first keeps a single subscription when a reapplied template
                // returns the same storyboard.
                transition.Completed -= transition_Completed;
                transition.Completed += transition_Completed;
            }

            VisualStateManager.GoToState(this, TransitionBuilder.NormalContent, false);
        }

        protected override void OnContentChanged(Object oldContent, Object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            HookupTransition(oldContent, newContent);
        }

        #endregion Public Methods

        #region Private Methods

        private void HookupTransition(Object oldContent, Object newContent)
        {
            if (currentContentPart != null)
            {
                currentContentPart.Content = newContent;

                // A change that arrives during an animation only swaps the content and lets the
                // running storyboard finish.
                if (isInTransition == false)
                {
                    isInTransition = true;
                    // VisualStateManager ignores a move to the state that is already current, so
                    // the control enters the normal state first to make the transition state
                    // replay.
                    VisualStateManager.GoToState(this, TransitionBuilder.NormalContent, false);
                    VisualStateManager.GoToState(this, TransitionBuilder.NormalTransition, true);
                }
            }
        }

        private void UnHookCompletedTransition()
        {
            VisualStateManager.GoToState(this, TransitionBuilder.NormalContent, false);
            isInTransition = false;
        }

        /// <summary>
        /// Returns null when the group or a state with this name is missing, or when the state has
        /// no storyboard.
        /// </summary>
        private Storyboard GetTransition(String newTransition)
        {
            var group = this.TryGetVisualStateGroup(TransitionBuilder.TransitionGroup);
            return group != null ? (from state in @group.States.OfType<VisualState>()
                                    where state.Name == newTransition
                                    select state.Storyboard).FirstOrDefault() : null;
        }

        #endregion Private Methods

        #region Event Handling

        private void transition_Completed(Object sender, EventArgs e)
        {
            UnHookCompletedTransition();
        }

        #endregion Event Handling
    }

}
