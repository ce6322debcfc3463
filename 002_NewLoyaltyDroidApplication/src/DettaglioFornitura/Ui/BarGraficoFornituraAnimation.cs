/*
 * Drives a one-second integer animation from 0 to 100 whose current step scales bar and circle
 * positions in the chart view. Each update stores the step and fires OnAnimationUpdate, which the
 * view uses to redraw. GetValueBasedOnAnimation then interpolates between two pixel positions.
 * Stop and ResetAnimator replace the animator and set IsAnimationNotYetStarted, so the next Start
 * plays from 0.
 */
using System;
using Android.Animation;
using Android.OS;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class BarGraficoFornituraAnimation
    {
        public bool IsAnimationGoing
        {
            get
            {
                try
                {
                    return Animator.IsStarted || Animator.IsRunning;
                }
                catch (ObjectDisposedException)
                {
                    // A disposed animator is replaced and reported as idle.
                    ResetAnimator();
                    return false;
                }
            }
        }

        private ValueAnimator Animator;
        private int LastAnimationValue;
        public Action OnAnimationUpdate { get; set; }

        public bool IsAnimationNotYetStarted { get; set; }

        public BarGraficoFornituraAnimation()
        {
            ResetAnimator();
            this.IsAnimationNotYetStarted = true;
        }

        private void ResetAnimator()
        {
            Animator = ValueAnimator.OfInt(0, 100);
            Animator.SetDuration(1000);
            Animator.Update += Animator_Update;
            LastAnimationValue = 0;
            this.IsAnimationNotYetStarted = true;
        }

        private void Animator_Update(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            LastAnimationValue = (int)e.Animation.AnimatedValue;
            OnAnimationUpdate?.Invoke();
        }

        /// <summary>
        /// Positive invoices move from minValue toward maxValue, and zero or negative ones move
        /// from maxValue toward minValue. Example: min 200, max 100, step 50, positive gives
        /// -100*50/100+200 = 150.
        /// </summary>
        public float GetValueBasedOnAnimation(float minValue, float maxValue, float invoice)
        {
            float maxDifference = maxValue - minValue;
            if (invoice > 0)
            {
                return (maxDifference * LastAnimationValue) / 100 + minValue;
            }
            else
            {
                return maxValue - (maxDifference * LastAnimationValue) / 100;
            }
        }

        public void Start()
        {
            Animator.Start();
            this.IsAnimationNotYetStarted = false;
        }

        public void Stop()
        {
            if (Animator != null)
            {
                Animator.Pause();
                Animator.RemoveAllListeners();
            }

            ResetAnimator();
        }
    }
}
