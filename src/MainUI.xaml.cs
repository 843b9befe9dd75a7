using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Text;

namespace FenriTec {
    /// <summary>
    /// Interaction logic for MainUI.xaml
    /// </summary>
    public partial class MainUI : Window {
        #region Constants

        /// <summary>
        /// This const var tells how many regional members to populate the canvases with - a member is a rectangle so WEEKS = NUM_MEMBERS 
        /// </summary>
        public const int TOTAL_NUMBER_OF_WEEK_PERIODS = 574;

        #endregion Constants

        /// <summary>
        /// This is a callback for updating the similar stocks panel
        /// </summary>
        /// <param name="text"></param>
        public delegate void UpdateSimilarStocksWPCallBack(string text);

        /// <summary>
        /// This is a callback for enabling or disabling the symbol input
        /// </summary>
        /// <param name="isEnabled"></param>
        public delegate void UpdateEnableStatusCallBack(bool isEnabled);

        /// <summary>
        /// This is a callback for changing the visibility of a control
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="visibility"></param>
        public delegate void UpdateVisibilityCallback(string obj, bool visibility);

        #region Member

        /// <summary>
        /// This is the web service object used throughout this program
        /// </summary>
        CalterenDecadeWebWSAugust162011.CalterenDecadeWebWSAugust162011 calterenWebWS = new CalterenDecadeWebWSAugust162011.CalterenDecadeWebWSAugust162011();

        /// <summary>
        /// This is the view that the data will be populating once the data is retrieved from the database
        /// </summary>
        private string SYMBOL_NODE_NAVIGATION_VIEW_ALL = "SymbolNodeNavigationTableAll";

        /// <summary>
        /// this const is to tell us what is the maximum amount of weeks we want to analyze - can be changed whenever to unlimited as well
        /// </summary>
        private int MAX_NUMBER_OF_WEEKS_TO_ANALYSE = TOTAL_NUMBER_OF_WEEK_PERIODS;

        /// <summary>
        /// this is to declare that we want to show 8 results.
        /// </summary>
        private int NUM_SYMBOLS_TO_RETRIEVE = 8;

        /// <summary>
        /// field we use in entity searching 
        /// </summary>
        private string SYMBOL_PULLING_COLUMN = "Symbol";

        /// <summary>
        /// determines how to move the decreaser in the x axis
        /// </summary>
        private int leftMarginTweakWeekIncreaser = 21;

        /// <summary>
        /// determines how to move the cursor, in the Y axis, so it will be more easily navigated 
        /// </summary>
        private int upMarginTweakWeekIncreaser = -11;

        /// <summary>
        /// tells how many regions (ie. weeks) the user has chosen to analyze.
        /// </summary>
        int numberOfWeeksChosen = 1;

        public string analysisDepth;

        Dictionary<string, string> dictionaryAttributes = null;
        
        /// <summary>
        /// This holds the number of points (weeks) drawn on the canvas
        /// </summary>
        DataView dataView = new DataView();
        
        /// <summary>
        /// This is the hyperlink value that's clicked
        /// </summary>
        public Run HyperValueClicked;

        public ListBox EntityValueClicked;
        
        /// <summary>
        /// holds the input that the textbox has
        /// </summary>
        String inputContentEntity;
        
        /// <summary>
        /// this is a list of the indexes of the chosen rectangles
        /// </summary>
        List<string> listRectanglesOfInterest;
        
        List<string> enterRects = new List<string>();
        
        /// <summary>
        /// tells where the 'where we are'
        /// </summary>
        int currentRectangleEnteredIndex;
        
        /// <summary>
        /// popup box of the week while user hovers over rects
        /// </summary>
        ToolTip canvasToolTip;

        /// <summary>
        /// tells us how many times the user has clicked on the canvas with ctrl pressed
        /// </summary>
        int ctrlPressed;

        /// <summary>
        /// state of the left button of the week increaser
        /// </summary>
        bool leftBtnState;

        /// <summary>
        /// state of the right button of the week increaser
        /// </summary>
        bool rightBtnState;

        /// <summary>
        /// the first and last days of every trade week
        /// </summary>
        Period per;

        /// <summary>
        /// the week increaser shown under the canvas
        /// </summary>
        WeekIncreaser wi;
        
        /// <summary>
        /// the rectangle that was last clicked on
        /// </summary>
        Rectangle tempChosen;
        
        /// <summary>
        /// tells us which index is currently chosen
        /// </summary>
        int chosenIndex1 = 0;
        
        /// <summary>
        /// tells us which index is currently chosen
        /// </summary>
        int chosenIndex2 = 0;
        
        List<string> Dates = new List<string>();
        
        List<string> NumericalValues = new List<string>();

        #endregion Member

        #region Constructor
        /// <summary>
        /// initializer for this class, i use it to preload information I want to show to the user before anything else
        /// </summary>
        public MainUI() {
            InitializeComponent();
            #region Try
            try {
                // Width of 608 is shared by the scroller and its panel so the similar-stock rows
                // wrap at the same edge the scroller shows.
                similarStocksSV.Width = 608;
                similarStocksWP.Width = 608;
                // Each week is drawn as a 1-pixel-wide rectangle at x = index, so the strip needs
                // exactly one pixel per week: 574 pixels for indexes 0 to 573.
                canvasSP.Width = TOTAL_NUMBER_OF_WEEK_PERIODS;

                this.dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;

                Run hyper = null;
                txtBegin.Text = "";
                hyper = new Run("Begin");
                // txtBegin.Text was cleared two lines above, so the run's Name is set to the empty
                // string here.
                hyper.Name = this.txtBegin.Text;
                txtBegin.Inlines.Add(new Hyperlink(hyper));
                // The handler is attached to the Run inside the hyperlink, so only a click on the
                // "Begin" text jumps to the first week.
                hyper.MouseDown += new MouseButtonEventHandler(TxtBegin_MouseDown);

                this.dictionaryAttributes = new Dictionary<string, string>();

                per = new Period();
                List<string> periodsFirstDayList = new List<string>();
                // The three lists fetched from the service are read by position. Index i in each
                // one describes the same week, and each list must hold at least
                // TOTAL_NUMBER_OF_WEEK_PERIODS entries. A shorter list throws in the copy loop
                // below, which ends in the catch and closes the window.
                String[] firstDayFirstWeek = calterenWebWS.GetTradeWeeksFirstDayFirstWeek();
                foreach (string firstDayFirstWeekVar in firstDayFirstWeek) {
                    periodsFirstDayList.Add(firstDayFirstWeekVar);
                }
                List<string> periodsLastDayList = new List<string>();
                String[] endTradeWeekFormatted = calterenWebWS.GetTradeWeeksEndTradeWeekFormatted();
                foreach (string endTradeWeekFormattedVar in endTradeWeekFormatted) {
                    periodsLastDayList.Add(endTradeWeekFormattedVar);
                }
                List<string> periodsDaysToAnalyzeStringList = new List<string>();
                String[] daysToAnalyzeString = calterenWebWS.GetTradeWeeksDaysToAnalyzeString();
                foreach (string daysToAnalyzeStringVar in daysToAnalyzeString) {
                    periodsDaysToAnalyzeStringList.Add(daysToAnalyzeStringVar);
                }
                // Later code reads the Period arrays by the rectangle index (0 to 573), so this
                // copy must finish before any canvas event can fire.
                for (int i = 0; i < TOTAL_NUMBER_OF_WEEK_PERIODS; i++) {
                    per.FirstDayFirstWeek[i] = periodsFirstDayList[i];
                    per.LastDayFirstWeek[i] = periodsLastDayList[i];
                    per.DaysToAnalyzeString[i] = periodsDaysToAnalyzeStringList[i];
                }

                // The first draw uses no highlight and runs before the year headers and the
                // DataContext are set up. The real starting view comes from the DrawCanvas(true)
                // call further down.
                this.DrawCanvas(false);

                this.tempChosen = new Rectangle();

                this.PresentYearHeaders();

                txtTo.Visibility = Visibility.Collapsed;
                canvasToolTip = new ToolTip { Content = "" };
                // Any PropertyChanged raised by the view redraws the whole strip in gray, which
                // drops every highlight on the canvas.
                dataView.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(dataView_PropertyChanged);
                this.DataContext = dataView;

                // The startup selection is the middle week, 574 / 2 = 287. DrawCanvas(true) paints
                // it red and places the week increaser under it, and the two chosen indexes below
                // are set to match.
                this.DrawCanvas(true);
                
                this.chosenIndex1 = dataView.PointCount / 2;
                this.chosenIndex2 = this.chosenIndex1;
                this.PresentWeekIncreaser(chosenIndex1);
                this.leftBtnState = false;
                // With one week chosen, only extending is allowed, so left starts disabled and
                // right starts enabled.
                this.rightBtnState = true;
                this.wi.leftBtn.IsEnabled = leftBtnState;
                this.wi.rightBtn.IsEnabled = rightBtnState;
                this.txtAutoCompleteEntity.Focus();
            #endregion Try
            } catch (Exception Err) {
                #region Catch
                // Any failure while loading the week tables from the service ends here, and the
                // window closes once loaded because the timeline cannot be drawn without them:
                // closing it inside its constructor would make the Show that follows throw.
                MessageBox.Show("Communication has been interrupted - please check www.calteren.com.");
                this.Loaded += delegate { this.Close(); };
                #endregion Catch
            }

        }
        #endregion Constructor

        #region Methods

        #region UIEvents

        /// <summary>
        /// this method is in charged of clearing the auto complete entity textbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAutoCompleteEntity_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            // Clicking the box clears the symbol, its description and the result list, so the old
            // results never stay beside a new entry.
            this.txtAutoCompleteEntity.Text = "";
            this.symbolDescriptionTxt.Text = "";
            this.similarStocksWP.Children.Clear();
        }
        /// <summary>
        /// this guy does work when the user is using the drop down box, it fetches the content of the listbox and puts it on the textbox and then does a similarity check
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dropDownlistBoxEntity_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            #region Try
            try {
                // e.Source is cast to ListBoxItem. A click that lands on anything else throws, and
                // the empty catch ignores it.
                ListBoxItem lbi = (ListBoxItem)e.Source;
                inputContentEntity = lbi.Content.ToString();
                this.txtAutoCompleteEntity.Text = inputContentEntity;
                // The search runs before the list is hidden and cleared.
                // PresentRelevancyAndSimilarStocks also clears the list, so the two lines after it
                // only repeat that.
                this.PresentRelevancyAndSimilarStocks();
                dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;
                dropDownlistBoxEntity.Items.Clear();
            #endregion Try
            } catch (Exception err) {
            }
        }
        /// <summary>
        /// repaints the rectangle light gray when the mouse leaves it, unless it is chosen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rectangle_MouseLeave(object sender, MouseEventArgs e) {
            #region Try
            try {
                // The chosen range is rebuilt from chosenIndex1..chosenIndex2 on every leave, so a
                // rectangle inside the range keeps its highlight.
                this.listRectanglesOfInterest = new List<string>();
                for (int i = this.chosenIndex1; i <= this.chosenIndex2; i++) {
                    listRectanglesOfInterest.Add(i.ToString());
                }
                canvasToolTip.IsOpen = false;
                Rectangle tempRect = (Rectangle)e.Source;

                // Rectangle names are "w" followed by the index, for example "w287". Removing the
                // first character leaves the number.
                this.currentRectangleEnteredIndex = Convert.ToInt32(tempRect.Name.Remove(0, 1));

                if (this.listRectanglesOfInterest.Contains(currentRectangleEnteredIndex.ToString()) == false) {
                    // Chosen1.Text holds a date range, not a rectangle name, so this comparison
                    // decides only whether a rectangle outside the range goes back to light gray.
                    if (Chosen1.Text != tempRect.Name) {
                        SolidColorBrush grayBrush = new SolidColorBrush();
                        grayBrush.Color = Colors.LightGray;
                        tempRect.Fill = grayBrush;
                    }
                }
            #endregion Try
            } catch (Exception Err) {
                #region Catch
                this.Close();
                #endregion Catch
            }
        }
        
        /// <summary>
        /// shows the week under the mouse and paints its rectangle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rectangle_MouseEnter(object sender, MouseEventArgs e) {
            #region Try
            try {
                List<string> listRectanglesOfInterest = new List<string>();
                for (int i = this.chosenIndex1; i <= this.chosenIndex2; i++) {
                    listRectanglesOfInterest.Add(i.ToString());
                }
                canvasToolTip.IsOpen = false;
                Rectangle tempRect = (Rectangle)e.Source;
                this.currentRectangleEnteredIndex = Convert.ToInt32(tempRect.Name.Remove(0, 1));
                // The tooltip text is the first and last day of the hovered week, read from the
                // Period arrays at the same index.
                this.PresentHoverWeek(currentRectangleEnteredIndex, per.FirstDayFirstWeek[currentRectangleEnteredIndex] + " - " + per.LastDayFirstWeek[currentRectangleEnteredIndex]);

                // Rectangles inside the chosen range keep their colour while hovered, and any
                // other rectangle turns green on hover.
                if (listRectanglesOfInterest.Contains(currentRectangleEnteredIndex.ToString()) == false) {
                    if (Chosen1.Text == tempRect.Name) {
                        SolidColorBrush redBrush = new SolidColorBrush();
                        redBrush.Color = Colors.Red;
                        tempRect.Fill = redBrush;
                    } else {
                        SolidColorBrush greenBrush = new SolidColorBrush();
                        greenBrush.Color = Colors.Green;
                        tempRect.Fill = greenBrush;
                    }
                }
            #endregion Try
            } catch (Exception Err) {
            }
        }

        /// <summary>
        /// what happens when user clicks on the canvas - region choosing - lets understand what user wants and how we can save him on the way.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rect_MouseDown(object sender, MouseButtonEventArgs e) {
            // Hiding the tooltip first keeps the hover popup from covering the canvas during the
            // redraw that follows.
            this.canvasToolTip.Visibility = Visibility.Collapsed;

            // start choosing
            if (Keyboard.Modifiers != ModifierKeys.Control) {

                //reset everything
                ctrlPressed = 1;

                chosenIndex2 = chosenIndex1;
                this.numberOfWeeksChosen = 1;

                txtTo.Visibility = Visibility.Collapsed;
                Chosen2.Visibility = Visibility.Collapsed;

                //reset the canvas
                tempChosen = (Rectangle)e.Source;

                // The redraw resets every rectangle to gray before the new choice is painted, so
                // no earlier highlight survives.
                this.DrawCanvas(false);

                string content = tempChosen.Name;
                // The index comes from the clicked rectangle's name ("w" + index), not from its
                // position on screen.
                this.chosenIndex1 = Convert.ToInt32(content.Remove(0, 1));
                chosenIndex2 = chosenIndex1;
                this.ShowHideBeginTitle();
                Rectangle rectangleTouched = (Rectangle)canvas.Children[chosenIndex1];

                Chosen1.Text = per.FirstDayFirstWeek[chosenIndex1] + " - " + per.LastDayFirstWeek[chosenIndex1];
                this.numWeeksAnalyzingTxt.Text = "1";
                this.weekOrWeeksTxt.Text = "week";
                //paint the rectangle that the user has clicked on.
                SolidColorBrush redBrush = new SolidColorBrush();
                redBrush.Color = Colors.Red;
                rectangleTouched.Fill = redBrush;


                PresentWeekIncreaser(chosenIndex1);
                // The strip can't move past its first or last week.
                buttonUp.IsEnabled = chosenIndex1 < dataView.PointCount - 1;
                buttonDown.IsEnabled = chosenIndex1 > 0;
                // A fresh single-week choice can only be extended, so the left button starts
                // disabled.
                leftBtnState = false;
                rightBtnState = true;
                wi.leftBtn.IsEnabled = leftBtnState;
                wi.rightBtn.IsEnabled = rightBtnState;

                this.PresentRelevancyAndSimilarStocks();
            }
            //only when the user clicks CTRL do we let him do his magic and multi select a simple chosen
            else {
                // Ctrl+clicks cycle through the values 1 and 2. A count of 1 starts a range at the
                // clicked week, and a count of 2 ends it and resets the counter to 0. For example,
                // after a plain click (count 1), a Ctrl+click on week 300 raises the count to 2
                // and makes the range run from the plain-clicked week to 300.
                ctrlPressed += 1;

                // The up and down buttons stay disabled while a Ctrl range is half built, and they
                // are only enabled again when its first end is placed.
                buttonDown.IsEnabled = false;
                buttonUp.IsEnabled = false;

                if (ctrlPressed == 1) {
                    this.canvasToolTip.IsOpen = false;
                    // start choosing
                    chosenIndex2 = chosenIndex1;
                    this.numberOfWeeksChosen = 1;

                    txtTo.Visibility = Visibility.Collapsed;
                    Chosen2.Visibility = Visibility.Collapsed;

                    //reset the canvas

                    tempChosen = (Rectangle)e.Source;

                    this.DrawCanvas(false);

                    string content = tempChosen.Name;
                    this.chosenIndex1 = Convert.ToInt32(content.Remove(0, 1));
                    chosenIndex2 = chosenIndex1;
                    this.ShowHideBeginTitle();
                    Rectangle rectangleTouched = (Rectangle)canvas.Children[chosenIndex1];

                    Chosen1.Text = per.FirstDayFirstWeek[chosenIndex1] + " - " + per.LastDayFirstWeek[chosenIndex1];
                    this.numWeeksAnalyzingTxt.Text = "1";
                    this.weekOrWeeksTxt.Text = "week";
                    //paint the rectangle that the user has clicked on.
                    SolidColorBrush redBrush = new SolidColorBrush();
                    redBrush.Color = Colors.Red;
                    rectangleTouched.Fill = redBrush;

                    buttonUp.IsEnabled = chosenIndex1 < dataView.PointCount - 1;
                    buttonDown.IsEnabled = chosenIndex1 > 0;

                    // The week increaser is hidden during Ctrl selection because the range is set
                    // by the two clicks rather than by the increaser.
                    this.wi.leftBtn.Visibility = Visibility.Hidden;
                    this.wi.rightBtn.Visibility = Visibility.Hidden;
                }
                if (ctrlPressed == 2) {

                    this.canvasToolTip.IsOpen = false;

                    txtTo.Visibility = Visibility.Collapsed;

                    tempChosen = (Rectangle)e.Source;
                    // This redraw clears the red start marker. The range is painted green again
                    // below, from chosenIndex1 to the clicked week.
                    this.DrawCanvas(false);

                    string content = tempChosen.Name;
                    chosenIndex2 = Convert.ToInt32(content.Remove(0, 1));
                    this.ShowHideBeginTitle();
                    leftBtnState = false;
                    rightBtnState = false;
                    this.wi.leftBtn.Visibility = Visibility.Hidden;
                    this.wi.rightBtn.Visibility = Visibility.Hidden;

                    //paint the regions on the screen - makes it look better
                    if (chosenIndex1 < chosenIndex2) {
                        for (int i = chosenIndex1; i <= chosenIndex2; i++) {
                            Rectangle rectangleTouched = (Rectangle)canvas.Children[i];
                            SolidColorBrush greenBrush = new SolidColorBrush();
                            greenBrush.Color = Colors.Green;
                            rectangleTouched.Fill = greenBrush;
                        }
                    } else {
                        chosenIndex1 = chosenIndex2;

                        Rectangle rectangleTouched = (Rectangle)canvas.Children[chosenIndex1];
                        SolidColorBrush greenBrush = new SolidColorBrush();
                        greenBrush.Color = Colors.Green;
                        rectangleTouched.Fill = greenBrush;
                    }
                    // Resetting to 0 means the next Ctrl+click counts as 1 and starts a new range.
                    ctrlPressed = 0;
                    this.PresentRelevancyAndSimilarStocks();
                }
            }
        }

        /// <summary>
        /// adds a week to the end of the chosen region and refreshes the similar stocks
        /// </summary>
        /// <param name="addOneWeek"></param>
        void wi_RightBtnPressed(int addOneWeek) {
            this.leftBtnState = true;
            this.wi.leftBtn.IsEnabled = leftBtnState;
            // The week count goes up before the limit check, so it can only pass
            // MAX_NUMBER_OF_WEEKS_TO_ANALYSE by one. The check further down resets it to the
            // maximum when the two are equal.
            this.numberOfWeeksChosen += 1;

            if (this.numberOfWeeksChosen <= MAX_NUMBER_OF_WEEKS_TO_ANALYSE) {

                // chosenIndex2 only grows while it is within the 574 drawn weeks. AddWeekOnCanvas
                // steps it back when it goes past the last index.
                if (chosenIndex2 <= dataView.PointCount - 1) {
                    chosenIndex2 += addOneWeek;
                    this.AddWeekOnCanvas();
                    txtTo.Visibility = Visibility.Visible;
                    Chosen2.Visibility = Visibility.Visible;
                }

                if (chosenIndex2 == dataView.PointCount - 1) {
                    buttonUp.IsEnabled = false;
                }
                else {
                    buttonUp.IsEnabled = true;
                }

                // When the range starts at the last week there is no second date to show, so the "
                // to " part is hidden.
                if (chosenIndex1 == dataView.PointCount - 1) {
                    txtTo.Visibility = Visibility.Collapsed;
                    Chosen2.Visibility = Visibility.Collapsed;
                    this.Chosen2.Text = "";
                }

                this.rightBtnState = true;
                this.wi.rightBtn.IsEnabled = rightBtnState;
            }
            if (this.numberOfWeeksChosen == MAX_NUMBER_OF_WEEKS_TO_ANALYSE) {
                this.rightBtnState = false;
                this.wi.rightBtn.IsEnabled = rightBtnState;
                this.numberOfWeeksChosen = MAX_NUMBER_OF_WEEKS_TO_ANALYSE;
            }
            // This runs after the local button logic so that reaching index 573 always disables
            // the right button.
            this.DisableEnableButtonsRightEnd();
            this.PresentRelevancyAndSimilarStocks();
        }

        /// <summary>
        /// removes weeks from the gui and from the whole plan
        /// </summary>
        /// <param name="subtractOneWeek"></param>
        void wi_LeftBtnPressed(int subtractOneWeek) {
            this.rightBtnState = true;
            this.wi.rightBtn.IsEnabled = rightBtnState;
            this.numberOfWeeksChosen -= 1;
            // The end index goes down by the step. The branch below clamps it so it never falls
            // below the start of the range.
            chosenIndex2 -= subtractOneWeek;

            if (chosenIndex2 > chosenIndex1) {
                this.AddWeekOnCanvas();
                txtTo.Visibility = Visibility.Visible;
                Chosen2.Visibility = Visibility.Visible;
            } else {
                // The range shrinks to a single week but never becomes empty or reversed.
                chosenIndex2 = chosenIndex1;
                this.AddWeekOnCanvas();
                txtTo.Visibility = Visibility.Collapsed;
                Chosen2.Visibility = Visibility.Collapsed;
            }

            if (chosenIndex2 == dataView.PointCount - 1) {
                buttonUp.IsEnabled = false;
            } else {
                buttonUp.IsEnabled = true;
            }

            // At one week nothing more can be removed, so the left button is disabled.
            if (this.numberOfWeeksChosen == 1) {
                this.leftBtnState = false;
                this.wi.leftBtn.IsEnabled = leftBtnState;
            }
            this.DisableEnableButtonsRightEnd();
            this.PresentRelevancyAndSimilarStocks();
        }
        
        /// <summary>
        /// this function thins out/disabled the right btn, we dont wanna go out of bounds
        /// </summary>
        public void DisableEnableButtonsRightEnd() {
            // 573 (TOTAL_NUMBER_OF_WEEK_PERIODS - 1) is the last week index. The right button is
            // disabled there so the range cannot grow past the strip.
            if (chosenIndex2 == TOTAL_NUMBER_OF_WEEK_PERIODS - 1) {
                rightBtnState = false;
                this.wi.rightBtn.IsEnabled = rightBtnState;
            } else {
                rightBtnState = true;
                this.wi.rightBtn.IsEnabled = rightBtnState;
            }
            // When both ends sit on the last week, neither growing nor shrinking is possible, so
            // both buttons are disabled.
            if ((chosenIndex1 == TOTAL_NUMBER_OF_WEEK_PERIODS - 1) && chosenIndex2 == TOTAL_NUMBER_OF_WEEK_PERIODS - 1) {
                rightBtnState = false;
                this.wi.rightBtn.IsEnabled = rightBtnState;
                leftBtnState = false;
                this.wi.leftBtn.IsEnabled = leftBtnState;
            }
        }

        /// <summary>
        /// this method below takes care of moving the cursor as once the user chooses to
        /// </summary>
        /// <param name="directionIncrement"></param>
        public void UpDownCursor(Int32 directionIncrement) {
            #region Try
            try {
                #region LIST
                // This list is only used for its Count, which is the current range length, so the
                // move keeps the same number of weeks.
                this.listRectanglesOfInterest = new List<string>();
                for (int i = this.chosenIndex1; i <= this.chosenIndex2; i++) {
                    listRectanglesOfInterest.Add(i.ToString());
                }
                #endregion LIST

                this.chosenIndex1 = this.chosenIndex1 + directionIncrement;
                // Both ends shift together. Example: a range of 10..12 moved by +1 becomes 11..13,
                // and the length stays 3.
                this.chosenIndex2 = this.chosenIndex1 + this.listRectanglesOfInterest.Count - 1;

                #region GUI
                this.DrawCanvas(false);

                // The increaser is removed from canvasSP. HelperUpDownCursor below creates a new
                // one in weekIncreaserSP at the new start position.
                this.canvasSP.Children.Remove(this.wi);

                for (int i = this.chosenIndex1; i <= this.chosenIndex2; i++) {
                    Rectangle rect = (Rectangle)canvas.Children[i];
                    SolidColorBrush greenBrush = new SolidColorBrush();
                    greenBrush.Color = Colors.Green;
                    rect.Fill = greenBrush;
                }
                #endregion GUI

                #region BUTTONS
                // Reaching the last week disables up, and reaching index 0 or less disables down.
                // Otherwise both stay enabled.
                if (this.chosenIndex2 == dataView.PointCount - 1) {
                    HelperUpDownCursor(this.chosenIndex1, false, true);
                } else if (this.chosenIndex1 <= 0) {
                    HelperUpDownCursor(this.chosenIndex1, true, false);
                } else {
                    HelperUpDownCursor(this.chosenIndex1, true, true);
                }
                // HelperUpDownCursor writes the single-week text, so for multi-week ranges that
                // text is replaced here with the first day, the last day and the week count.
                if (this.chosenIndex2 > this.chosenIndex1) {
                    Chosen2.Visibility = Visibility.Visible;
                    txtTo.Visibility = Visibility.Visible;
                    if (this.chosenIndex2 <= dataView.PointCount - 1) {
                        this.Chosen1.Text = per.FirstDayFirstWeek[this.chosenIndex1];
                        this.Chosen2.Text = per.LastDayFirstWeek[chosenIndex2];
                        this.numWeeksAnalyzingTxt.Text = (this.chosenIndex2 - this.chosenIndex1 + 1).ToString();
                        this.weekOrWeeksTxt.Text = "weeks";

                    } else {
                        this.chosenIndex2--;
                    }
                }
                #endregion BUTTONS
            #endregion Try
            } catch (Exception err) {
                #region Catch
                this.Close();
                #endregion Catch
            }
        }

        /// <summary>
        /// shows the chosen week and sets the up and down buttons
        /// </summary>
        /// <param name="index"></param>
        /// <param name="buttonUpEnabled"></param>
        /// <param name="buttonDownEnabled"></param>
        public void HelperUpDownCursor(int index, bool buttonUpEnabled, bool buttonDownEnabled) {
            // This writes the single-week text. UpDownCursor replaces it afterwards when the range
            // spans more than one week.
            this.Chosen1.Text = per.FirstDayFirstWeek[index] + " - " + per.LastDayFirstWeek[index];
            this.numWeeksAnalyzingTxt.Text = "1";
            this.weekOrWeeksTxt.Text = "week";
            Rectangle rect = (Rectangle)canvas.Children[index];
            SolidColorBrush greenBrush = new SolidColorBrush();
            greenBrush.Color = Colors.Green;
            rect.Fill = greenBrush;
            PresentWeekIncreaser(index);

            buttonUp.IsEnabled = buttonUpEnabled;
            buttonDown.IsEnabled = buttonDownEnabled;
        }

        /// <summary>
        /// part of the paint process : when the mouse is on the bar - the bar has to be painted green as well
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void rect_MouseEnter(object sender, MouseEventArgs e) {
            Rectangle tempRect = (Rectangle)e.Source;
            SolidColorBrush greenBrush = new SolidColorBrush();
            greenBrush.Color = Colors.Green;
            tempRect.Fill = greenBrush;
            buttonDown.IsEnabled = true;
            buttonUp.IsEnabled = true;
        }
        /// <summary>
        /// small popup that tells the date also named the tooltip
        /// </summary>
        /// <param name="index"></param>
        /// <param name="hoverTxt"></param>
        public void PresentHoverWeek(int index, string hoverTxt) {
            // This pauses the UI thread for 100 ms on every hover before the tooltip is built.
            Thread.Sleep(100);
            TextBlock txt = new TextBlock();
            txt.Text = hoverTxt;
            txt.FontSize = 12;
            txt.FontFamily = new FontFamily("Calibri");
            txt.Foreground = new SolidColorBrush(Colors.Red);
            txt.Height = 13;
            txt.FontWeight = FontWeights.Bold;
            canvasToolTip = new ToolTip { Content = txt };
            // The left margin equals the week index, so the tooltip moves along with the
            // pixel-wide rectangle.
            canvasToolTip.Margin = new Thickness(index, 0, 0, 0);
            canvasToolTip.IsOpen = true;
        }

        /// <summary>
        /// shows the "Begin" link only when the chosen week is far from the start
        /// </summary>
        public void ShowHideBeginTitle() {
            // The "Begin" link appears only once the start of the range is more than 20 weeks, so
            // more than 20 pixels, from the left edge.
            if (this.chosenIndex1 > 20) {
                this.txtBegin.Visibility = Visibility.Visible;
            } else {
                this.txtBegin.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// moves the cursor up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void buttonUp_Click(object sender, RoutedEventArgs e) {
            #region Try
            try {
                // The range labels are hidden first. UpDownCursor shows them again only when the
                // moved range spans more than one week.
                txtTo.Visibility = Visibility.Collapsed;
                Chosen2.Visibility = Visibility.Collapsed;
                this.ShowHideBeginTitle();
                this.UpDownCursor(1);
                // After the move, up is disabled when the range ends on the last week.
                if (this.chosenIndex2 == dataView.PointCount - 1) {
                    buttonUp.IsEnabled = false;
                } else {
                    buttonUp.IsEnabled = true;
                }
                // The increaser was recreated inside UpDownCursor, so the stored button states are
                // copied onto the new control.
                this.wi.rightBtn.IsEnabled = rightBtnState;
                this.wi.leftBtn.IsEnabled = leftBtnState;
                this.DisableEnableButtonsRightEnd();
                this.PresentRelevancyAndSimilarStocks();
            #endregion Try
            } catch (Exception err) {
                #region Catch
                this.Close();
                #endregion Catch
            }
        }

        /// <summary>
        /// moves the cursor down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void buttonDown_Click(object sender, RoutedEventArgs e) {
            #region Try
            try {
                this.ShowHideBeginTitle();
                txtTo.Visibility = Visibility.Collapsed;
                Chosen2.Visibility = Visibility.Collapsed;
                this.UpDownCursor(-1);
                this.wi.rightBtn.IsEnabled = rightBtnState;
                this.wi.leftBtn.IsEnabled = leftBtnState;
                this.DisableEnableButtonsRightEnd();
                this.PresentRelevancyAndSimilarStocks();
            #endregion Try
            } catch (Exception err) {
                #region Catch
                this.Close();
                #endregion Catch
            }
        }

        /// <summary>
        /// redraws the canvas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dataView_PropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            DrawCanvas(false);
        }

        /// <summary>
        /// draws one rectangle per week on the canvas
        /// </summary>
        /// <param name="isLaunchedFirstTime"></param>
        void DrawCanvas(bool isLaunchedFirstTime) {
            // Every call rebuilds all 574 rectangles. Existing highlights are lost, and callers
            // repaint the chosen range afterwards.
            canvas.Children.Clear();

            // PointCount is set from the constant on each draw, so later bounds checks against
            // PointCount - 1 always mean index 573.
            dataView.PointCount = TOTAL_NUMBER_OF_WEEK_PERIODS;
            System.Windows.Point[] points = new System.Windows.Point[dataView.PointCount];
            int i;
            for (i = 0; i < dataView.PointCount; i++) {
                points[i] = new System.Windows.Point(i, 5);
            }

            for (i = 0; i < points.Length; i++) {
                Rectangle rect;
                // Only the first-launch draw marks the middle week (index 287) red, and it matches
                // the startup selection.
                if (i == (dataView.PointCount / 2) && isLaunchedFirstTime == true) {
                    rect = new Rectangle { Stroke = Brushes.Red, Fill = Brushes.Red, Height = 20, Width = 1, StrokeThickness = 0 };
                } else {
                    rect = new Rectangle { Stroke = Brushes.LightGray, Fill = Brushes.LightGray, Height = 20, Width = 1, StrokeThickness = 0 };
                }
                // The "w" + index name is the only link between a rectangle and its week. Handlers
                // recover the index by stripping the first character.
                rect.Name = "w" + i.ToString();
                rect.MouseEnter += new MouseEventHandler(rectangle_MouseEnter);
                rect.MouseDown += new MouseButtonEventHandler(rect_MouseDown);
                rect.MouseLeave += new MouseEventHandler(rectangle_MouseLeave);
                Canvas.SetLeft(rect, points[i].X);
                Canvas.SetTop(rect, points[i].Y);
                canvas.Children.Add(rect);
            }

            if (isLaunchedFirstTime == true) {
                // The first-launch draw also writes the middle week's dates and places the
                // increaser under it, with only extending allowed.
                Chosen1.Text = per.FirstDayFirstWeek[dataView.PointCount / 2] + " - " + per.LastDayFirstWeek[dataView.PointCount / 2];
                this.numWeeksAnalyzingTxt.Text = "1";
                this.weekOrWeeksTxt.Text = "week";

                this.PresentWeekIncreaser(dataView.PointCount / 2);
                this.leftBtnState = false;
                this.rightBtnState = true;
                this.wi.leftBtn.IsEnabled = leftBtnState;
                this.wi.rightBtn.IsEnabled = rightBtnState;
            }
        }

        /// <summary>
        /// if the user chooses to start at the beggining of the plot.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtBegin_MouseDown(object sender, MouseButtonEventArgs e) {
            chosenIndex1 = 0;
            chosenIndex2 = 0;
            this.numberOfWeeksChosen = 1;

            txtTo.Visibility = Visibility.Collapsed;
            Chosen2.Visibility = Visibility.Collapsed;

            //// reset the canvas

            this.DrawCanvas(false);

            Rectangle rectangleTouched = (Rectangle)canvas.Children[chosenIndex1];

            Chosen1.Text = per.FirstDayFirstWeek[chosenIndex1] + " - " + per.LastDayFirstWeek[chosenIndex1];
            this.numWeeksAnalyzingTxt.Text = "1";
            this.weekOrWeeksTxt.Text = "week";
            //paint the rectangle that the user has clicked on.
            SolidColorBrush redBrush = new SolidColorBrush();
            redBrush.Color = Colors.Red;
            rectangleTouched.Fill = redBrush;

            PresentWeekIncreaser(chosenIndex1);
            buttonUp.IsEnabled = true;
            // At week 0 there is nothing earlier, so down is disabled. The "Begin" link is hidden
            // because the view is already at the start.
            buttonDown.IsEnabled = false;
            leftBtnState = false;
            rightBtnState = true;
            wi.leftBtn.IsEnabled = leftBtnState;
            wi.rightBtn.IsEnabled = rightBtnState;
            this.txtBegin.Visibility = Visibility.Hidden;

            this.PresentRelevancyAndSimilarStocks();
        }

        /// <summary>
        /// moves the weekIncreaser into the X location, starts a new one, plus initializes it.
        /// </summary>
        /// <param name="index"></param>
        public void PresentWeekIncreaser(int index) {
            // The increaser is rebuilt on every move. Its events are attached to the new instance,
            // and the old one is dropped with the cleared panel.
            weekIncreaserSP.Children.Clear();
            this.wi = new WeekIncreaser();
            this.wi.Name = "wi";
            this.wi.RightBtnPressed += new WeekIncreaser.AddWeek(wi_RightBtnPressed);
            this.wi.LeftBtnPressed += new WeekIncreaser.SubtractWeek(wi_LeftBtnPressed);
            // The increaser is centred on the week's x position (index - Width / 2) and then
            // shifted by the fixed tweaks, 21 to the right and 11 up.
            this.wi.Margin = new Thickness(index - this.wi.Width / 2 + leftMarginTweakWeekIncreaser, upMarginTweakWeekIncreaser, 0, 0);

            weekIncreaserSP.Children.Add(this.wi);
        }

        /// <summary>
        /// This method helps us highlight what is chosen by the user.
        /// </summary>
        public void AddWeekOnCanvas() {
            // One rectangle past the range is also reset to gray, so a one-week shrink clears the
            // week that was dropped. Example: shrinking 10..13 to 10..12 resets 10..13 and then
            // repaints 10..12 green.
            if (chosenIndex2 >= chosenIndex1) {
                for (int i = chosenIndex1; i <= chosenIndex2 + 1; i++) {
                    if (i < dataView.PointCount) {
                        Rectangle rectTemp;
                        rectTemp = (Rectangle)canvas.Children[i];
                        SolidColorBrush gray2Brush = new SolidColorBrush();
                        gray2Brush.Color = Colors.LightGray;
                        rectTemp.Fill = gray2Brush;
                    }
                }

                for (int i = chosenIndex1; i <= chosenIndex2; i++) {
                    if (i < dataView.PointCount) {
                        Rectangle rect;
                        rect = (Rectangle)canvas.Children[i];
                        SolidColorBrush greenBrush = new SolidColorBrush();
                        greenBrush.Color = Colors.Green;
                        rect.Fill = greenBrush;
                    }
                }
            } else {
                Rectangle rectTouched;
                rectTouched = (Rectangle)canvas.Children[chosenIndex1];
                SolidColorBrush greenBrush = new SolidColorBrush();
                greenBrush.Color = Colors.Green;
                rectTouched.Fill = greenBrush;
            }
            // For chosen 2
            if (chosenIndex2 <= dataView.PointCount - 1) {
                if (chosenIndex1 == chosenIndex2) {
                    Chosen1.Text = per.FirstDayFirstWeek[chosenIndex1] + " - " + per.LastDayFirstWeek[chosenIndex1];
                    Chosen2.Text = "";
                    this.numWeeksAnalyzingTxt.Text = "1";
                    this.weekOrWeeksTxt.Text = "week";
                } else {
                    Chosen1.Text = per.FirstDayFirstWeek[chosenIndex1];
                    Chosen2.Text = per.LastDayFirstWeek[chosenIndex2];
                    this.numWeeksAnalyzingTxt.Text = (chosenIndex2 - chosenIndex1 + 1).ToString();
                    this.weekOrWeeksTxt.Text = "weeks";
                }
            } else {
                chosenIndex2--;
            }
        }

        /// <summary>
        /// puts all the years in an stackpanel
        /// </summary>
        public void PresentYearHeaders() {
            wpYearHeaders.Children.Clear();
            // Eleven year labels, 2000 to 2010. The first sits flush left and each later one is 34
            // units past the previous label.
            for (int i = 2000; i <= 2010; i++) {
                TextBlock tb = new TextBlock();
                tb.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Purple);

                tb.FontSize = 9;
                tb.FontWeight = FontWeights.Bold;
                tb.FontFamily = new FontFamily("Calibri");
                if (i == 2000) {
                    tb.Margin = new Thickness(0, 0, 0, 0);
                }
                else {
                    tb.Margin = new Thickness(34, 0, 0, 0);
                }
                tb.Text = i.ToString();
                wpYearHeaders.Children.Add(tb);
            }
        }
        #endregion UIEvents

        #region AutoComplete_Engine

        /// <summary>
        /// this method enables or disables the symbol input.
        /// </summary>
        /// <param name="isEnabled"></param>
        private void UpdateEnableStatus(bool isEnabled) {
            this.txtAutoCompleteEntity.IsEnabled = isEnabled;
            this.dropDownlistBoxEntity.IsEnabled = isEnabled;
            this.txtAutoCompleteEntity.Focus();
        }

        public delegate void HyperParameterShow();
        /// <summary>
        /// runs the search for the similar symbol whose link was clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHyperParameterShow(object sender, RoutedEventArgs e) {
            try {
                dropDownlistBoxEntity.Items.Clear();
                dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;
                HyperValueClicked = (Run)(e.Source);
                string contentParam = HyperValueClicked.Text;
                this.inputContentEntity = contentParam;
                txtAutoCompleteEntity.Text = inputContentEntity;
                this.PresentRelevancyAndSimilarStocks();
            } catch (Exception err) {
            }
        }
        
        
        /// <summary>
        /// this function determines the keyhint inputs - if the user presses down - it takes the user to the listboxitem or when the user presses up as well.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAutoCompleteEntity_KeyUp(object sender, KeyEventArgs e) {
            inputContentEntity = txtAutoCompleteEntity.Text;
            dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Visible;
            if (inputContentEntity == "") {
                dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;
            }
            switch (e.Key) {
                case Key.Up:
                    // Up stops at the first item and never selects index -1.
                    dropDownlistBoxEntity.SelectedIndex = Math.Max(0, dropDownlistBoxEntity.SelectedIndex - 1);
                    e.Handled = true;
                    break;
                case Key.Down:
                    // Down stops at the last item. With an empty list this gives Min(-1, ...) =
                    // -1, which means no selection.
                    dropDownlistBoxEntity.SelectedIndex = Math.Min(dropDownlistBoxEntity.Items.Count - 1, dropDownlistBoxEntity.SelectedIndex + 1);
                    e.Handled = true;
                    break;
                case Key.Return:
                    // Return acts only when an item is selected. It runs the search with that
                    // symbol and then refills the list from the box text.
                    if (dropDownlistBoxEntity.SelectedIndex >= 0) {
                        ListBoxItem lbi = (ListBoxItem)dropDownlistBoxEntity.SelectedItem;
                        txtAutoCompleteEntity.Text = lbi.Content.ToString();
                        inputContentEntity = txtAutoCompleteEntity.Text;
                        this.PresentRelevancyAndSimilarStocks();
                        dropDownlistBoxEntity.Items.Clear();
                        dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;
                        FillListBoxEntity();
                    }
                    e.Handled = true;
                    break;
                case Key.Right:
                default:
                    // Any other key, including Right, looks up matching symbols again for the
                    // current text. The list is hidden when the lookup returns nothing.
                    if (txtAutoCompleteEntity.Text.Length > 0) {
                        this.FillListBoxEntity();
                        if (dropDownlistBoxEntity.Items.Count == 0) {
                            dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    } else if (txtAutoCompleteEntity.Text.Length == 0) {
                        dropDownlistBoxEntity.SelectedIndex = 0;
                        dropDownlistBoxEntity.Items.Clear();
                        dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// this method takes out any duplicates in the list - no reason to show the same info twice.
        /// </summary>
        /// <param name="inputList"></param>
        /// <returns></returns>
        private static List<string> removeDuplicates(List<string> inputList) {
            // The first occurrence of each value is kept, in its original order. Later repeats are
            // skipped.
            Dictionary<string, int> uniqueStore = new Dictionary<string, int>();
            List<string> finalList = new List<string>();

            foreach (string currValue in inputList) {
                if (!uniqueStore.ContainsKey(currValue)) {
                    uniqueStore.Add(currValue, 0);
                    finalList.Add(currValue);
                }
            }
            return finalList;
        }

        /// <summary>
        /// shows the description of the typed symbol and the symbols most similar to it in the chosen weeks.
        /// </summary>
        public void PresentRelevancyAndSimilarStocks() {
            #region Try
            try {
                this.dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;
                dropDownlistBoxEntity.Items.Clear();
                this.dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;
                similarStocksWP.Children.Clear();
                this.inputContentEntity = this.txtAutoCompleteEntity.Text;
                this.similarStocksSV.ScrollToTop();

                List<string> similarStocksWSResults = new List<string>();
                // The description service takes an array, so the single symbol is wrapped in one.
                String[] stringArray = new String[] { this.inputContentEntity };
                char[] delimiter = new char[] { ',' };
                List<string> similarStocksList = new List<string>();
                // The placeholder text and an empty box count as no symbol: no service call is
                // made and the "No matchs found" text is shown.
                if (txtAutoCompleteEntity.Text != "Type a symbol..." && txtAutoCompleteEntity.Text != "") {
                    string[] symbolDescription = this.calterenWebWS.GetDescriptions(stringArray);
                    // Each description comes back as "symbol,description". Index 1 is the
                    // description. A reply without a comma throws, and the catch below shows the
                    // service message.
                    string[] descriptionSymbolPair = symbolDescription[0].Split(delimiter);
                        
                        similarStocksWSResults.Add(descriptionSymbolPair[1]);
                        if (!string.IsNullOrEmpty(similarStocksWSResults[0])) {
                            symbolDescriptionTxt.Visibility = System.Windows.Visibility.Visible;
                            symbolDescriptionTxt.Text = similarStocksWSResults[0];
                        }
                        else {
                            symbolDescriptionTxt.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        // The service takes week numbers that start at 1, so both indexes are
                        // shifted by one. Example: indexes 0..2 are sent as 1..3.
                        string[] similarSymbols = this.calterenWebWS.GetSimilarSymbolsLongTerm(this.inputContentEntity, NUM_SYMBOLS_TO_RETRIEVE, chosenIndex1+1, chosenIndex2+1);
                    
                        foreach (string symbol in similarSymbols) {
                            similarStocksList.Add(symbol);
                        }
                    

                }
            dropDownlistBoxEntity.Items.Clear();
            dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;
            if (similarStocksList.Count > 0) {
                #region Check_list_uniqueness
                // Repeats are removed and the count capped at 100. The list is then cut to
                // NUM_SYMBOLS_TO_RETRIEVE (8).
                var nonRepeatCollect = removeDuplicates(similarStocksList).Take(100);
                similarStocksList = nonRepeatCollect.ToList();
                #endregion Check_list_uniqueness
                #region Add_similar_stocks_to_wrap_panel
                similarStocksWP.Children.Clear();
                // A single result that is the searched symbol itself ends in the "No matchs found"
                // text of PresentLongAndShortTermSymbols.
                if (nonRepeatCollect.Count() > 0) {
                    var NonRepeat = similarStocksList.Take(NUM_SYMBOLS_TO_RETRIEVE);
                    similarStocksList = NonRepeat.ToList();
                
                    this.PresentLongAndShortTermSymbols(similarStocksList, this.inputContentEntity);
                }
                #endregion Add_similar_stocks_to_wrap_panel
            } else {
                similarStocksWP.Children.Clear();
                TextBlock txt = new TextBlock();
                txt.Text = "No matchs found - please extend your search criteria.";
                txt.FontSize = 12;
                txt.FontFamily = new FontFamily("Calibri");
                txt.Foreground = new SolidColorBrush(Colors.Gray);
                similarStocksWP.Children.Add(txt);
            }
            if (chosenIndex2 > chosenIndex1) {
                Chosen2.Visibility = Visibility.Visible;
                txtTo.Visibility = Visibility.Visible;
                if (chosenIndex2 <= dataView.PointCount - 1) {
                    this.Chosen1.Text = per.FirstDayFirstWeek[this.chosenIndex1];
                    this.Chosen2.Text = per.LastDayFirstWeek[chosenIndex2];
                    this.numWeeksAnalyzingTxt.Text = (this.chosenIndex2 - this.chosenIndex1 + 1).ToString();
                    this.weekOrWeeksTxt.Text = "weeks";

                } else {
                    this.chosenIndex2--;
                }
            }
            // The search is recorded on a separate thread so the UI does not wait on the service.
            // The symbol and weeks are copied first, so a later search can't change what is recorded.
            string symbolSearched = this.inputContentEntity;
            int firstIndex = chosenIndex1, lastIndex = chosenIndex2;
            new Thread(() => InsertSearchTrackingJob(symbolSearched, firstIndex, lastIndex)).Start();
            #endregion Try
            } catch (Exception Err) {
                MessageBox.Show("Communication has been interrupted - please check www.calteren.com.");
            }

        }
        
        /// <summary>
        /// this is a thread in charge of recording the search on the server
        /// </summary>
        public void InsertSearchTrackingJob(string symbolSearched, int firstIndex, int lastIndex) {
            #region Try
            try {
                // All failures are swallowed here, so a failed recording never reaches the user.
                calterenWebWS.InsertSearchTracking(Guid.NewGuid(), System.DateTime.Now, symbolSearched, System.Convert.ToDateTime(per.FirstDayFirstWeek[firstIndex]), System.Convert.ToDateTime(per.LastDayFirstWeek[lastIndex]));
            #endregion Try
            } catch (Exception err) {
            }
        }

        /// <summary>
        /// this method presents the similar symbols with their descriptions
        /// </summary>
        /// <param name="similarSymbolsRanked"></param>
        /// <param name="symbolOfInterest"></param>
        public void PresentLongAndShortTermSymbols(List<string> similarSymbolsRanked, string symbolOfInterest) {
            #region Try
            try {
                List<string> similarSymbolsDescriptions = new List<string>();
                Dictionary<string, string> dictSimilarSymbolAndDescription = new Dictionary<string, string>();
                string[] similarSymbols = similarSymbolsRanked.ToArray();
                // The descriptions are fetched in one call for the whole list, and each is again
                // split as "symbol,description".
                string[] symbolDescription = this.calterenWebWS.GetDescriptions(similarSymbols);
                foreach (string description in symbolDescription) {
                    similarSymbolsDescriptions.Add(description);
                }
                char[] delimiter = new char[] { ',' };
                foreach (string description in similarSymbolsDescriptions) {
                    string[] descriptionSymbolPair = description.Split(delimiter);
                    // The key is the text before the first comma and the value is the text after
                    // it. Any text after a second comma is not kept.
                    dictSimilarSymbolAndDescription.Add(descriptionSymbolPair[0], descriptionSymbolPair[1]);
                }
                int progCnt = 0;
                #region Fire_away_search
                // The searched symbol is removed from its own results, so the panel lists only
                // other symbols.
                similarSymbolsRanked.Remove(symbolOfInterest);
                foreach (string currSymbol in similarSymbolsRanked) {
                    StringBuilder rs = new StringBuilder();
                    rs.Append(currSymbol);
                    string tempS = rs.ToString().Trim();
                    FinancialInstrumentItem aFinancialInstrumentItem = new FinancialInstrumentItem();
                    FinancialInstrument aFinancialInstrument = new FinancialInstrument();
                    string tempDesc = null;
                    if (dictSimilarSymbolAndDescription.ContainsKey(rs.ToString())) {
                        tempDesc = dictSimilarSymbolAndDescription[rs.ToString()];
                    } else {
                        tempDesc = "";
                    }
                    if (!string.IsNullOrEmpty(tempDesc)) {
                        // This brings in the descrption that is associated with the similar symbol being presented
                        aFinancialInstrument.Symbol = tempS;
                        aFinancialInstrument.Description = tempDesc;
                    } else {
                        aFinancialInstrument.Symbol = tempS;
                    }
                    // The first row gets a -5 top margin and later rows get 3, so the first row
                    // sits closer to the top of the list.
                    if (progCnt == 0) {
                        aFinancialInstrumentItem.Margin = new Thickness(0, -5, 5, 0);
                    } else {
                        aFinancialInstrumentItem.Margin = new Thickness(0, 3, 5, 0);
                    }
                    aFinancialInstrumentItem.DataContext = aFinancialInstrument;
                    Run temp = new Run(aFinancialInstrument.Symbol);
                    // A leading "^" is dropped from the Run's Name because WPF only accepts
                    // identifier-style names there. The link text keeps the full symbol.
                    if (currSymbol[0] == '^') {
                        rs.Remove(0, 1);
                    }
                    temp.Name = rs.ToString();
                    aFinancialInstrumentItem.symbol.Text = "";
                    aFinancialInstrumentItem.symbol.TextWrapping = TextWrapping.Wrap;
                    aFinancialInstrumentItem.symbol.Inlines.Add(new Hyperlink(temp));
                    // Clicking a similar symbol starts a new search with that symbol, using the
                    // same chosen weeks.
                    temp.MouseDown += new MouseButtonEventHandler(OnHyperParameterShow);
                    similarStocksWP.Children.Add(aFinancialInstrumentItem);
                    progCnt += 1;
                }
                // When the only result was the searched symbol itself, nothing is drawn and the
                // "No matchs found" text is shown instead.
                if (progCnt == 0) {
                    similarStocksWP.Children.Clear();
                    TextBlock txt = new TextBlock();
                    txt.Text = "No matchs found - please extend your search criteria."; 
                    txt.FontSize = 12;
                    txt.FontFamily = new FontFamily("Calibri");
                    txt.Foreground = new SolidColorBrush(Colors.Gray);
                    similarStocksWP.Children.Add(txt);
                }
                #endregion Fire_away_search
            } catch (Exception Err) { 
                MessageBox.Show("Communication has been interrupted - please check www.calteren.com.");
            }
            #endregion Try
        }

        /// <summary>
        /// hide the symbol drop down box if you click outside the area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtAutoCompleteEntity_Leave(object sender, EventArgs e) {
            dropDownlistBoxEntity.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// this method takes care of populating the drop down box with the entities defined
        /// </summary>
        public void FillListBoxEntity() {
            dropDownlistBoxEntity.Items.Clear();
            #region Try
            try {
                if (this.txtAutoCompleteEntity.Text.Length > 0) {
                    List<string> dirsToSearch = new List<string>();
                    // The lookup sends the view name, the column name and the typed text. Each
                    // returned string becomes one list entry, in the order received.
                    String[] symbolsAvailable = this.calterenWebWS.GetSymbols(this.SYMBOL_NODE_NAVIGATION_VIEW_ALL, this.SYMBOL_PULLING_COLUMN, inputContentEntity);
                    foreach (string symbolAvailable in symbolsAvailable) {
                        dirsToSearch.Add(symbolAvailable);
                    }
                    foreach (string currText in dirsToSearch) {
                        ListBoxItem lbi = new ListBoxItem();
                        lbi.MouseEnter += new MouseEventHandler(lbi_MouseEnter);
                        lbi.MouseLeave += new MouseEventHandler(lbi_MouseLeave);
                        lbi.Content = currText;
                        dropDownlistBoxEntity.Items.Add(lbi);
                    }
                }
            #endregion Try
            } catch (Exception err) {
            }
        }

        /// <summary>
        /// if mouse leaves the listbox: white is painted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void lbi_MouseLeave(object sender, MouseEventArgs e) {
            ListBoxItem tempLBI = (ListBoxItem)e.Source;
            tempLBI.Background = new SolidColorBrush(Colors.White);
        }

        /// <summary>
        /// if mouse enters the lb item: lavender is painted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void lbi_MouseEnter(object sender, MouseEventArgs e) {
            ListBoxItem tempLBI = (ListBoxItem)e.Source;
            tempLBI.Background = new SolidColorBrush(Colors.Lavender);
        }
        #endregion AutoComplete_Engine

        #endregion Methods

    }
}
