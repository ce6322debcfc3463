/*
 * Horizontal time-band picker. Two HorizontalScrollViews, one of hour labels and one of tick
 * marks, scroll together under a band made of leftBox, boxMagenta and rightBox; the middle part is
 * as wide as the slot length in hours. PopulateView derives that length, builds both strips with
 * DrawSlider, places the start/end labels and edge circles with MeasureSettings, then feeds a
 * synthetic scroll to the start hour. Each scroll mirrors its offset onto the other strip, turns
 * confirmation off through Callback and restarts a 200 ms one-shot timer. When the timer fires,
 * Reset snaps both strips to a whole hour, SetString rewrites the labels and confirmation is
 * turned back on.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Opengl;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using NewLoyalty.Droid.Application.Core.Ui;
using NewLoyalty.Droid.Application.Utility;
using NewLoyalty.Helper;
using NewLoyalty.OreFree.MVP;
using NewLoyalty.OreFree.MVP.Models;
using Path = System.IO.Path;
using String = System.String;
using Timer = System.Timers.Timer;

namespace NewLoyalty.Droid.Application.DettaglioFornitura.Ui
{
    public class SliderFree : LinearLayout, View.IOnScrollChangeListener
    {
        HorizontalScrollView slider;
        HorizontalScrollView sliderHour;
        /// <summary>
        /// Pixel width of one hour, set by DrawSlider. Scroll offsets, box widths and label margins
        /// in this class are all computed from it.
        /// </summary>
        int Width;
        int _hours = 24;
        int _textSize = 12;

        RelativeLayout top;
        RelativeLayout boxMagenta;
        RelativeLayout rightBox;
        RelativeLayout leftBox;
        TextView start, stop, inizio, fine;
        /// <summary>
        /// Length of the selected slot in hours: fineSlot minus inizioSlot.
        /// </summary>
        int valoreFree;
        string _inizio = "Inizio";
        string _fine = "Fine";
        /// <summary>
        /// Start hour of the current selection as text, returned by getInizioFascia.
        /// </summary>
        string fasciaIniziale;
        ImageView circle, circle2;
        /// <summary>
        /// Set just before a snap scroll. The next scroll event clears it instead of syncing the
        /// strips and turning confirmation off.
        /// </summary>
        bool snapping = false;
        Timer Timer1;
        private Context context;
        int leftSize;
        int rightSize;
        int centerSize;
        int oreVisibili;
        int totalBlock;

        LinearLayout cover;
        /// <summary>
        /// Receives false while the user is scrolling and true once a snap has been applied. It is
        /// invoked on the UI thread and must be set before PopulateView, whose initial scroll calls
        /// it.
        /// </summary>
        public Action<bool> Callback { get; set; }
        /// <summary>
        /// Fractional part of ssSnap, the scroll offset measured in hours; Reset compares it with
        /// 0.5.
        /// </summary>
        double decimalValueOfSnap;
        float ssSnap;

        [Obsolete]
        public SliderFree(Context context) : base(context)
        {
            
            Initialize(context);
        }

        [Obsolete]
        public SliderFree(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        [Obsolete]
        private void Initialize(Context context)
        {
            LayoutInflater.From(Context).Inflate(Resource.Layout.slider_free, this, true);
            this.context = context;

            slider = FindViewById<HorizontalScrollView>(Resource.Id.slider_free_hr);
            sliderHour = FindViewById<HorizontalScrollView>(Resource.Id.slider_hour_free);

            top = FindViewById<RelativeLayout>(Resource.Id.coverRel);
            boxMagenta = FindViewById<RelativeLayout>(Resource.Id.boxMagenta);
            rightBox = FindViewById<RelativeLayout>(Resource.Id.rightBox);
            leftBox = FindViewById<RelativeLayout>(Resource.Id.leftBox);
            cover = FindViewById<LinearLayout>(Resource.Id.cover);
            // These labels and circles are created in code rather than taken from the layout;
            // MeasureSettings adds them to top.
            start = new TextView(context);
            stop = new TextView(context);
            inizio = new TextView(context);
            fine = new TextView(context);
            circle = new ImageView(context);
            circle2 = new ImageView(context);


            // Both strips report to OnScrollChange, which tells them apart by id.
            slider.SetOnScrollChangeListener(this);
            sliderHour.SetOnScrollChangeListener(this);
        }

        public void DrawSlider()
        {
            LinearLayout mainLayout = new LinearLayout(context);
            mainLayout.Orientation = Orientation.Horizontal;

            LinearLayout mainLayout2 = new LinearLayout(context);
            mainLayout2.Orientation = Orientation.Horizontal;

            // Matching the parity of the visible hours to valoreFree keeps oreVisibili minus
            // valoreFree even, so the space around the band splits into equal sides. For example,
            // valoreFree 2 gives 6 hours and 56 ticks, and valoreFree 3 gives 5 hours and 52
            // ticks.
            oreVisibili = 5;
            totalBlock = 52;

            if (valoreFree % 2 == 0)
            {
                oreVisibili = 6;
                totalBlock = 56;
            }

            DisplayMetrics metrics = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.ApplicationContext.Resources.DisplayMetrics;
            // Each visible hour gets an equal integer share of the screen width minus 58 pixels. A
            // 1080-pixel screen with 6 visible hours gives 1022 / 6 = 170, with halfWidth 85.
            Width = (metrics.WidthPixels - 58) / oreVisibili;
            int halfWidth = Width / 2;



            //cover fascia
            leftSize = (oreVisibili - valoreFree) / 2;
            rightSize = leftSize;
            centerSize = valoreFree;

            // center counts half-width slots. Indexes 1 to center - 1 are halfWidth spacers, which
            // puts the middle of the 00:00 label (one Width wide, text centered) at leftSize *
            // Width, the band's left edge at scroll 0. With leftSize 2: three spacers, 1.5 * 170 +
            // 85 = 340 = 2 * 170. Index 0 matches no branch and is added with default parameters
            // and no text.
            int center = leftSize * 2;

            // quantity ends the loop with center - 1 trailing spacers after 24:00. For center 4 it
            // is 31: labels at indexes 4 to 28 and spacers at 29 to 31.
            int quantity = (center * 2) + 23;

            for (int i = 0; i <= quantity; i++)
            {

                TextView tx = new TextView(context);


                if (i > 0 && i < center)
                {
                    RelativeLayout.LayoutParams buttonLayoutParams = new RelativeLayout.LayoutParams(halfWidth, LinearLayout.LayoutParams.FillParent);

                    tx.Text = String.Empty;
                    tx.TextSize = _textSize;
                    tx.LayoutParameters = buttonLayoutParams;
                }

                if (i >= center && i <= _hours + center)
                {
                    RelativeLayout.LayoutParams buttonLayoutParams = new RelativeLayout.LayoutParams(Width, LinearLayout.LayoutParams.FillParent);

                    // The label shows i - center as a two-digit hour, so index center reads 00:00
                    // and index center + 24 reads 24:00.
                    tx.Text = (i - center).ToString("00") + ":00";
                    tx.TextSize = _textSize;
                    tx.SetTextColor(Color.ParseColor(ColorApp.COLOR_TEXT_GRAFICO_ORE_FREE));
                    tx.Gravity = GravityFlags.CenterHorizontal;
                    tx.LayoutParameters = buttonLayoutParams;
                }

                if (i > center + _hours)
                {
                    RelativeLayout.LayoutParams buttonLayoutParams = new RelativeLayout.LayoutParams(halfWidth, LinearLayout.LayoutParams.FillParent);

                    tx.Text = String.Empty;
                    tx.TextSize = _textSize;
                    tx.LayoutParameters = buttonLayoutParams;
                }

                mainLayout2.AddView(tx);
            }

            sliderHour.AddView(mainLayout2);

            // The middle box is valoreFree hours wide and each side box is one of the equal
            // leftSize and rightSize, so together they cover oreVisibili * Width.
            LinearLayout.LayoutParams parametersCenterCalendar = new LinearLayout.LayoutParams(centerSize * Width, LinearLayout.LayoutParams.FillParent);
            parametersCenterCalendar.SetMargins(0, 0, 0, 0);
            boxMagenta.LayoutParameters = parametersCenterCalendar;

            LinearLayout.LayoutParams parametersLeftCalendar = new LinearLayout.LayoutParams(rightSize * Width, LinearLayout.LayoutParams.FillParent);
            parametersLeftCalendar.SetMargins(0, 0, 0, 0);
            leftBox.LayoutParameters = parametersLeftCalendar;

            LinearLayout.LayoutParams parametersRightCalendar = new LinearLayout.LayoutParams(leftSize * Width, LinearLayout.LayoutParams.FillParent);
            parametersRightCalendar.SetMargins(0, 0, 0, 0);
            rightBox.LayoutParameters = parametersRightCalendar;

            start.SetTextColor(Color.ParseColor("#D61057"));
            start.SetTypeface(Typeface.Default, TypefaceStyle.Bold);
            stop.SetTextColor(Color.ParseColor("#D61057"));
            stop.SetTypeface(Typeface.Default, TypefaceStyle.Bold);

            inizio.SetTextColor(Color.ParseColor("#7F7F7F"));
            fine.SetTextColor(Color.ParseColor("#7F7F7F"));

            // GetDimension returns pixels; dividing by density turns the value back into a
            // density-independent number before it is applied in sp.
            fine.SetTextSize(Android.Util.ComplexUnitType.Sp, Resources.GetDimension(Resource.Dimension.info_grafico_ore_free_font) / Resources.DisplayMetrics.Density);
            inizio.SetTextSize(Android.Util.ComplexUnitType.Sp, Resources.GetDimension(Resource.Dimension.info_grafico_ore_free_font) / Resources.DisplayMetrics.Density);

            circle.SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.black_ring));
            circle2.SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.black_ring));

            // Each tick is a 1-pixel line whose right margin fills the rest of halfWidth, so ticks
            // fall every half hour. Odd indexes get 65-pixel top and bottom margins instead of 30,
            // which makes every second tick shorter.
            for (int i = 0; i < totalBlock; i++)
            {
                int top = 30;
                int bottom = 30;

                if (i % 2 != 0)
                {
                    top = 65;
                    bottom = 65;
                }

                View child = new View(context);
                var childLayoutParams = new LinearLayout.LayoutParams(1, LinearLayout.LayoutParams.FillParent);
                childLayoutParams.SetMargins(0, top, halfWidth - 1, bottom);
                child.LayoutParameters = childLayoutParams;
                child.SetBackgroundColor(Color.ParseColor(ColorApp.BLACK));

                mainLayout.AddView(child);
            }
            slider.AddView(mainLayout);
        }

        public void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY)
        {


            // Offset in hours. For example, scrollX 600 with Width 170 gives ssSnap 3.53 and
            // decimalValueOfSnap 0.53.
            ssSnap = (float)scrollX / Width;

            decimalValueOfSnap = ssSnap - (int)ssSnap;

            // Every event, including one that only clears snapping, replaces the timer, so Reset
            // fires only 200 ms after the last scroll event.
            resetTimer();

            if (!snapping)
            {
                setEnableConfirm(false);

                // Copying the offset onto the other strip keeps the hour labels and ticks aligned
                // whichever strip the user drags.
                if (v.Id == sliderHour.Id)
                {
                    slider.ScrollTo(scrollX, 0);
                }
                else
                {

                    sliderHour.ScrollTo(scrollX, 0);
                }

                Timer1?.Stop();
                Timer1?.Start();


            }
            else
            {
                snapping = false;
            }
            // Removing before adding means Reset is attached once to the current timer, whichever
            // path ran above.
            if (Timer1 != null)
            {
                Timer1.Elapsed -= Reset;
                Timer1.Elapsed += Reset;
            }

        }

        /// <summary>
        /// Callback is run on the UI thread of the current activity, which must be a BaseActivity,
        /// so callers on any thread can use this.
        /// </summary>
        public void setEnableConfirm(bool value)
        {
            ((BaseActivity)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).RunOnUiThread(() =>
            {

                Callback(value);
            });
        }

        /// <summary>
        /// Builds a fresh, enabled, one-shot 200 ms timer. The Elapsed handler is attached
        /// afterwards by OnScrollChange, not here.
        /// </summary>
        public void resetTimer()
        {
            Timer1?.Dispose();
            Timer1?.Stop();

            Timer1 = null;
            Timer1 = new Timer();
            Timer1.Interval = 200;
            Timer1.Enabled = true;
            Timer1.AutoReset = false;
        }

        /// <summary>
        /// Called on a timer thread; the work is posted to the UI thread. Below .5 the slider snaps down and otherwise
        /// up. For example, 3.4 snaps to 3 and 3.5 to 4. The label from SetString always uses the
        /// rounded value.
        /// </summary>
        private void Reset(Object sender, System.Timers.ElapsedEventArgs e)
        {
            Post(() =>
            {

            if (decimalValueOfSnap < 0.5)
            {
                snapping = true;

                Log.Debug("\tSnapping before to ", ((int)ssSnap * Width).ToString());

                SetString();



                // Truncation picks the lower hour: with Width 170 and ssSnap 3.4, both strips
                // scroll to 3 * 170 = 510 pixels.
                slider.SmoothScrollTo((int)ssSnap * Width, 0);
                sliderHour.SmoothScrollTo((int)ssSnap * Width, 0);


                setEnableConfirm(true);
            }
            else
            {
                snapping = true;

                Log.Debug("\tSnapping after to ", (Math.Round(ssSnap, MidpointRounding.AwayFromZero) * Width).ToString());

                SetString();

                setEnableConfirm(true);

                // With Width 170 and ssSnap 3.53, the rounded hour is 4 and both strips scroll to
                // 680 pixels.
                slider.SmoothScrollTo((int)(Math.Round(ssSnap, MidpointRounding.AwayFromZero) * Width), 0);
                sliderHour.SmoothScrollTo((int)(Math.Round(ssSnap, MidpointRounding.AwayFromZero) * Width), 0);
            }


            // The spent timer is released; the next scroll event builds a new one through
            // resetTimer.
            Timer1?.Dispose();
            Timer1?.Stop();

            Timer1 = null;
            });
        }

        /// <summary>
        /// Using the rounded hour matches the snap target in both Reset branches, because below .5
        /// rounding and truncation give the same whole number.
        /// </summary>
        public void SetString()
        {
            try
            {
                ((BaseActivity)Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).RunOnUiThread(() =>
                {


                    // With ssSnap 3.53 and valoreFree 2, i is 4, so start reads 04:00, stop reads
                    // 06:00 and fasciaIniziale becomes "4".
                    int i = (int)Math.Round(ssSnap, MidpointRounding.AwayFromZero);
                    fasciaIniziale = i.ToString();

                    start.Text = i.ToString("00") + ":00";
                    stop.Text = (i + valoreFree).ToString("00") + ":00";

                    setEnableConfirm(true);

                });
            }
            catch (Exception ex)
            {
                Log.Debug("DEBUGEX", ex.ToString());
            }
        }

        /// <summary>
        /// valoreFree must be known before DrawSlider, which takes the visible hours and band sizes
        /// from it. For example, inizioSlot 8 and fineSlot 10 give valoreFree 2.
        /// </summary>
        public void PopulateView(ModelGestioneOreFree model, string title, string subtitle)
        {
            valoreFree = model.fineSlot - model.inizioSlot;

            DrawSlider();

            start.Text = model.inizioSlot.ToString("00")+":00";
            fasciaIniziale = model.inizioSlot.ToString();
            stop.Text = model.fineSlot.ToString("00") + ":00";

            inizio.Text = _inizio;
            fine.Text = _fine;

            // The label texts are set first because MeasureSettings positions each label from its
            // measured text width.
            MeasureSettings();

            // A synthetic event from slider at the start hour scrolls sliderHour to 8 * Width for
            // inizioSlot 8 and starts the timer. Reset then smooth-scrolls both strips there.
            OnScrollChange(slider, model.inizioSlot * Width, 0, 0, 0);
        }

        

        /// <summary>
        /// Rebuilds top from scratch, centering each label on a band edge by subtracting half its
        /// measured width from the edge's pixel position. With Width 170, leftSize 2 and a start
        /// label 60 pixels wide, marginLeft is 340 - 30 = 310.
        /// </summary>
        public void MeasureSettings()
        {
            top.RemoveAllViews();

            double startWidth = calculateWidth(start.Text);
            double stopWidth = calculateWidth(stop.Text);

            double fineWidth = calculateWidth(fine.Text);
            double inizioWidth = calculateWidth(inizio.Text);

            int marginLeft = (Width * leftSize) - (int)(startWidth / 2);
            int marginRight = (Width * (valoreFree + leftSize)) - (int)(stopWidth / 2);

            int marginInizio = (Width * leftSize) - (int)(inizioWidth / 2);
            int marginFine = (Width * (valoreFree + leftSize)) - (int)(fineWidth / 2);

            LinearLayout.LayoutParams paramstart = new LinearLayout.LayoutParams(Width, LinearLayout.LayoutParams.FillParent);
            paramstart.SetMargins(marginLeft, 0, 0, 10);
            start.LayoutParameters = paramstart;
            LinearLayout.LayoutParams paramstop = new LinearLayout.LayoutParams(Width, LinearLayout.LayoutParams.FillParent);
            paramstop.SetMargins(marginRight, 0, 0, 10);
            stop.LayoutParameters = paramstop;

            // Tablets get 30 pixels above the inizio and fine texts, other devices 50.
            var margintop = Tools.IsTablet(context) ? 30 : 50;


            LinearLayout.LayoutParams paraminizio = new LinearLayout.LayoutParams(Width, LinearLayout.LayoutParams.FillParent);
            paraminizio.SetMargins(marginInizio, margintop, 0, 0);
            inizio.LayoutParameters = paraminizio;
            LinearLayout.LayoutParams paramfine = new LinearLayout.LayoutParams(Width, LinearLayout.LayoutParams.FillParent);
            paramfine.SetMargins(marginFine, margintop, 0, 0);
            fine.LayoutParameters = paramfine;

            // A handler is added on every call and removes itself after its first layout pass. It
            // places the edge circles once top's height is known.
            EventHandler onLayout = null;
            onLayout = (object sender, EventArgs e) =>
            {
                top.ViewTreeObserver.GlobalLayout -= onLayout;
                RelativeLayout.LayoutParams circleLayoutParams = new RelativeLayout.LayoutParams(20, 20);
                circleLayoutParams.SetMargins((Width * leftSize) - 10, top.Height - 20, 0, 0);
                circle.LayoutParameters = circleLayoutParams;

                RelativeLayout.LayoutParams circle2LayoutParams = new RelativeLayout.LayoutParams(20, 20);
                circle2LayoutParams.SetMargins((Width * (valoreFree + leftSize)) - 10, top.Height - 20, 0, 0);
                circle2.LayoutParameters = circle2LayoutParams;

                // On API level 23 only, the labels are repositioned with RelativeLayout parameters
                // measured from top's height, which is known only once this handler runs.
                if (Android.OS.Build.VERSION.SdkInt == Android.OS.BuildVersionCodes.M)
                {
                    RelativeLayout.LayoutParams paramInizio2 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                    paramInizio2.SetMargins(marginInizio, top.Height - 50, 0, 0);
                    inizio.LayoutParameters = paramInizio2;
                    RelativeLayout.LayoutParams paramFine2 = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                    paramFine2.SetMargins(marginFine, top.Height - 50, 0, 0);
                    fine.LayoutParameters = paramFine2;
                    RelativeLayout.LayoutParams paramstart2 = new RelativeLayout.LayoutParams(Width, RelativeLayout.LayoutParams.FillParent);
                    paramstart2.SetMargins(marginInizio, top.Height - 70, 0, 0);
                    start.LayoutParameters = paramstart2;
                    RelativeLayout.LayoutParams paramstop2 = new RelativeLayout.LayoutParams(Width, RelativeLayout.LayoutParams.FillParent);
                    paramstop2.SetMargins(marginFine -10, top.Height - 70, 0, 0);
                    stop.LayoutParameters = paramstop2;
                }
            };
            top.ViewTreeObserver.GlobalLayout += onLayout;

            top.AddView(start);
            top.AddView(stop);
            top.AddView(inizio);
            top.AddView(fine);

            top.AddView(circle);
            top.AddView(circle2);
        }

        /// <summary>
        /// Measures with start's Paint, that is at start's text size and typeface, whichever label
        /// the text belongs to.
        /// </summary>
        public double calculateWidth(String text)
        {
            Rect bounds = new Rect();
            start.Paint.GetTextBounds(text, 0, text.Length, bounds);
            return bounds.Width();
        }

        public String getInizioFascia()
        {
            return fasciaIniziale;
        }

        /// <summary>
        /// Returns its argument unchanged and touches no view state.
        /// </summary>
        public bool EnableConfirm(bool isEnable)
        {
            return isEnable == true;
        }
    }
}
