/*
 * Draws a circular consumption gauge. Initialize inflates the progress layout, sizes its nested
 * layers as a share of screen width, styles the ring and then adds the layout to this view.
 * SetProgressBar is the per-data entry point: it either shows error or processing messages over a
 * neutral full ring through SetDefaultProgressBar, or shows current and total values over a ring
 * coloured for the subscription type. Both paths recolour the radial background through
 * ChangeGradienteColor, and pxFromDp converts every dp size, so the context field must be set
 * before any sizing.
 */
using System;
using Android.Content;
using Plugin.CurrentActivity;
using Android.Graphics.Drawables;
using NewLoyalty.Droid.Application.Utility;
using Android.Util;
using Android.Content.Res;
using NewLoyalty.Forniture.Service;
using NewLoyalty.Forniture.Utility;
using NewLoyalty.FornitureDetail;
using NewLoyalty.Helper;
using Android.Views;
using Android.Widget;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class FornituraCircularProgressBar : RelativeLayout
    {
        private CircularProgressBar myProgress;
        private LinearLayout viewGradient;
        private LinearLayout firstLayer;
        private TextView currentProgressTv;
        private TextView labelConsumiTv;
        private TextView maxProgressTv;
        private TextView inDataElaborationLabel;
        private TextView inErrorLabel1;
        private TextView inErrorLabel2;
        private LinearLayout inProgressContainer;
        private View consumiContainer;
        private View inErrorContainer;

        /// <summary>
        /// Base side length in pixels shared by every sized layer, computed once in Initialize as
        /// 35% of screen width.
        /// </summary>
        private int progressPercentage;

        /// <summary>
        /// Initial ring scale only; SetProgressBar replaces it with the real total or with 100.
        /// </summary>
        private const int MAX_PROGRESS = 1000;

        private const int DISPLAY_PERCENTAGE = 35;
        /// <summary>
        /// Extra dp added to the base size for each layer, so the centred squares nest: gradient
        /// +26, ring +30, outer layer +35.
        /// </summary>
        private const int VIEW_GRADIENT_PX = 26;
        private const int VIEW_PROGRESS_PX = 30;
        private const int VIEW_FIRST_LAYER_PX = 35;
        private const int PROGRESS_WIDTH = 16;
        private const int PROGRESS_POINT_SIZE = 4;
        private Context context;

        private ConsumiSubscriptionService csService = new ConsumiSubscriptionService();

        public FornituraCircularProgressBar(Context context) : base(context)
        {
            Initialize(context);
        }

        public FornituraCircularProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        public FornituraCircularProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize(context);
        }

        private void Initialize(Context context)
        {
            // Inflated with a null root, so the view joins this layout only through the AddView
            // call at the end of Initialize.
            View progressBarView = (View)((LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.circular_progress_bar, null, true);

            // Must stay before the SetLayoutPercentage calls below, which pass this field to
            // pxFromDp; with a null field the dp offsets would be used as raw pixels.
            this.context = context;
            myProgress = progressBarView.FindViewById<CircularProgressBar>(Resource.Id.myProgress);
            viewGradient = progressBarView.FindViewById<LinearLayout>(Resource.Id.viewGradient);
            firstLayer = progressBarView.FindViewById<LinearLayout>(Resource.Id.viewGradientAndWhite);
            currentProgressTv = progressBarView.FindViewById<TextView>(Resource.Id.current);
            maxProgressTv = progressBarView.FindViewById<TextView>(Resource.Id.total);
            inErrorLabel1 = progressBarView.FindViewById<TextView>(Resource.Id.inErrorLabel1);
            inErrorLabel2 = progressBarView.FindViewById<TextView>(Resource.Id.inErrorLabel2);
            inProgressContainer = progressBarView.FindViewById<LinearLayout>(Resource.Id.continerInProgress);
            consumiContainer = progressBarView.FindViewById<View>(Resource.Id.containerInData);
            labelConsumiTv = progressBarView.FindViewById<TextView>(Resource.Id.labelConsumi);
            inDataElaborationLabel = progressBarView.FindViewById<TextView>(Resource.Id.inDataElaborationLabel);
            inErrorContainer = progressBarView.FindViewById<View>(Resource.Id.inErrorContainer);

            myProgress.SetMaxProcess(MAX_PROGRESS);

            int widthPx = Context.Resources.DisplayMetrics.WidthPixels;
            // Example: a 1080 px wide screen gives 1080 * 35 / 100 = 378 px.
            progressPercentage = widthPx * DISPLAY_PERCENTAGE / 100;

            SetLayoutPercentage(consumiContainer, 0);
            SetLayoutPercentage(inProgressContainer, 0);
            SetLayoutPercentage(viewGradient, VIEW_GRADIENT_PX);
            SetLayoutPercentage(myProgress, VIEW_PROGRESS_PX);
            SetLayoutPercentage(firstLayer, VIEW_FIRST_LAYER_PX);

            myProgress.SetReachedWidth(pxFromDp(context, PROGRESS_WIDTH));
            myProgress.SetUnreachedWidth(pxFromDp(context, PROGRESS_WIDTH));
            myProgress.SetPointerColor();
            myProgress.SetPointerRadius(pxFromDp(context, PROGRESS_POINT_SIZE));
            myProgress.SetHasReachedCornerRound(true);
            AddView(progressBarView);
        }

        /// <summary>
        /// Makes the view a centred square of the base size plus the dp offset in pixels; e.g. a
        /// 378 px base and 26 dp at density 3 give 378 + 78 = 456 px. The cast requires the view's
        /// parent in the inflated layout to be a RelativeLayout, otherwise it throws
        /// InvalidCastException.
        /// </summary>
        private void SetLayoutPercentage(View view, int value)
        {
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)view.LayoutParameters;
            layoutParams.AddRule(LayoutRules.CenterInParent);
            layoutParams.Height = progressPercentage + (int)(pxFromDp(context, value));
            layoutParams.Width = progressPercentage + (int)(pxFromDp(context, value));
            view.LayoutParameters = layoutParams;
        }

        /// <summary>
        /// An empty total stays 0, while a non-numeric total or current value makes Int32.Parse
        /// throw FormatException; the subscription looked up here is used only on the data path.
        /// </summary>
        public void SetProgressBar(SectionGraficoCircolare sectionGraficoCircolare, bool graphInUpdate, bool graphInError)
        {
            int consumoTotale = 0;
            string consumoAttuale = sectionGraficoCircolare.consumoAttuale;
            if (!string.IsNullOrEmpty(sectionGraficoCircolare.consumoTotale)) consumoTotale = Int32.Parse(sectionGraficoCircolare.consumoTotale);
            ConsumiSubscription consumiSubscription = csService.GetConsumiSubscription(sectionGraficoCircolare.consumiSubscriptionType);

            // An error flag, an update flag or a missing current value each take the message path,
            // which returns early and leaves the data container hidden.
            if (graphInError || graphInUpdate || string.IsNullOrEmpty(consumoAttuale))
            {
                //mostro contenitori in errore o in elaborazione
                inProgressContainer.Visibility = ViewStates.Visible;
                consumiContainer.Visibility = ViewStates.Gone;
                // With both flags set the error wins and the processing label is hidden; when only
                // the current value is missing, both the error container and the processing label
                // end up hidden.
                if (graphInError && graphInUpdate)
                {
                    inErrorContainer.Visibility = ViewStates.Visible;
                    inDataElaborationLabel.Visibility = ViewStates.Gone;
                }
                else
                {
                    inErrorContainer.Visibility = graphInError ? ViewStates.Visible : ViewStates.Gone;
                    inDataElaborationLabel.Visibility = graphInUpdate ? ViewStates.Visible : ViewStates.Gone;
                }
                SetDefaultProgressBar();
                // Text is written only to the labels the flags made relevant: the two error
                // labels, or else the processing label.
                if (graphInError)
                {
                    inErrorLabel1.Text = "Consumi non disponibili";
                    inErrorLabel2.Text = "Consultazione al momento non disponibile. Torna più tardi.";
                }
                else inDataElaborationLabel.Text = "Stiamo elaborando i tuoi dati di consumo.";
                return;
            }
            //mostro contenitore consumi
            consumiContainer.Visibility = ViewStates.Visible;
            inProgressContainer.Visibility = ViewStates.Gone;

            // Example: current "80" with total "100" draws 80 of 100 with the pointer dot; current
            // "120" reaches or passes the total, so the pointer radius becomes 0.
            var consumoAttualeI = Int32.Parse(consumoAttuale);
            myProgress.SetCurProcess(consumoAttualeI);
            myProgress.SetMaxProcess(consumoTotale);
            if (consumoAttualeI >= consumoTotale) myProgress.SetPointerRadius(0);
            else myProgress.SetPointerRadius(pxFromDp(context, PROGRESS_POINT_SIZE));
            currentProgressTv.Text = consumoAttuale.ToString();
            maxProgressTv.Text = consumoTotale.ToString();
            currentProgressTv.SetTextColor(Tools.GetColor(consumiSubscription.labelConsumoTextColor));
            labelConsumiTv.SetTextColor(Tools.GetColor(consumiSubscription.labelConsumoTextColor));
            labelConsumiTv.Text = consumiSubscription.labelConsumoText;
            myProgress.SetCurrentProgressColor(consumiSubscription.labelConsumoTextColor);
            // The gradient runs from the subscription's label colour to white, so the background
            // follows the ring colour.
            int[] colors = new int[]{(int)Tools.GetColor(consumiSubscription.labelConsumoTextColor),
                                                      (int)Tools.GetColor(ColorApp.WHITE)};
            ChangeGradienteColor(colors);

        }

        /// <summary>
        /// Recolours only when the gradient layer's background is a GradientDrawable; a missing or
        /// different background is left as it is.
        /// </summary>
        private void ChangeGradienteColor(int[] colors)
        {
            Drawable background = viewGradient.Background;
            if (background == null) return;
            if (background is GradientDrawable)
            {
                GradientDrawable gradientDrawable = (GradientDrawable)background;
                gradientDrawable.SetColors(colors);
                // The radius is 15% of screen width, capped at 90 on phones, and the result is
                // then treated as dp: 1080 px gives 162, capped to 90, which at density 3 becomes
                // 270 px.
                int gradientRadius = Context.Resources.DisplayMetrics.WidthPixels * 15 / 100;
                if (!Tools.IsTablet(context) && gradientRadius > 90) gradientRadius = 90;
              
                gradientDrawable.SetGradientRadius(pxFromDp(Context, gradientRadius));
            }
        }

        /// <summary>
        /// With a null context the input is returned unchanged, so dp values are then used as
        /// pixels.
        /// </summary>
        public static float pxFromDp(Context context, float dp)
        {
            if (context == null) return dp;
            return dp * context.Resources.DisplayMetrics.Density;
        }

        /// <summary>
        /// Fills the ring completely, 100 of 100, in #E8E8E8 with the pointer dot, and gives the
        /// gradient the same colour for the message states.
        /// </summary>
        private void SetDefaultProgressBar()
        {
            myProgress.SetCurProcess(100);
            myProgress.SetMaxProcess(100);
            myProgress.SetCurrentProgressColor("#E8E8E8");
            myProgress.SetPointerRadius(pxFromDp(Context, PROGRESS_POINT_SIZE));
            int[] colors = new int[]{(int)Tools.GetColor("#E8E8E8"),
                                                      (int)Tools.GetColor(ColorApp.WHITE)};
            ChangeGradienteColor(colors);
        }
    }
}
