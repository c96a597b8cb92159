/*
 * Hosts a chat conversation with one remote client. A browser control shows the messages as a
 * generated HTML page, and a text input and image buttons send chat text, typing packets, screen
 * requests and request cancellations through the shared ClientSession. The two-argument
 * constructor builds the page from looked-up fragments and the browser's size. After that, each
 * message goes through AppendMessage, which moves to the UI thread, waits for the page, appends an
 * element and calls a page script. TouchActivity and a two-second timer call one page script when
 * activity begins and another once it has been idle for over a second.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.Windows.Forms;
using Shared;

public sealed class ChatPanel : UserControl
{
    /// <summary>
    /// Session and Client are set only by the two-argument constructor and are read by every send
    /// path, so both must be non-null before any button or key handler runs.
    /// </summary>
    public ClientSession Session;
    public ClientInfo Client;
    /// <summary>
    /// Time of the most recent TouchActivity call, in DateTime ticks (100 ns units), compared
    /// against DateTime.Now by the timer tick.
    /// </summary>
    private long lastActivityTicks;
    /// <summary>
    /// This is a Windows Forms timer, because only System.Windows.Forms provides a Timer among the
    /// imported namespaces. Its Tick therefore runs on the UI thread, which is why
    /// OnTypingTimerTick touches the browser without Invoke.
    /// </summary>
    private Timer typingTimer = new Timer();
    /// <summary>
    /// Container that owns the tooltip and is disposed in Dispose.
    /// </summary>
    private IContainer components;
    /// <summary>
    /// Hosts the chat page. WaitForPage, used by AppendMessage, lets callers defer work until the
    /// page set in the constructor is available.
    /// </summary>
    private QuietWebBrowser browser;
    private ChatInput input;
    private ImageButton sendButton;
    private PictureBox frame;
    private ImageButton closeButton;
    private ImageButton screenButton;
    private Label titleLabel;
    private ToolTip toolTip;

    /// <summary>
    /// Only builds the controls. Session and Client stay null, the timer gets no Tick handler and
    /// no page is loaded, so the handlers and message methods need the other constructor.
    /// </summary>
    public ChatPanel()
    {
        this.InitializeComponent();
    }

    public ChatPanel(ClientSession session, ClientInfo client)
    {
        this.InitializeComponent();
        // 0x7d0 is 2000 milliseconds, so the idle check in OnTypingTimerTick runs every two
        // seconds while the timer is enabled.
        this.typingTimer.Interval = 0x7d0;
        this.typingTimer.Tick += new EventHandler(this.OnTypingTimerTick);
        this.Session = session;
        this.Client = client;
        // The screen button's images and tooltip are replaced only when the client has a
        // MemberRequest. Otherwise the set assigned in InitializeComponent remains, which matches
        // the first branch below (bitmaps 59, 60 and 61 and the same tooltip key).
        if (this.Client.MemberRequest != null)
        {
            if (this.Session.RootDevice.ActorType == ActorTypes.RemoteViewerProgram)
            {
                this.toolTip.SetToolTip(this.screenButton, StringLookup.Get(1831299580));
                this.screenButton.PressedImage = ImageResources.GetBitmap59();
                this.screenButton.HoverImage = ImageResources.GetBitmap60();
                this.screenButton.NormalImage = ImageResources.GetBitmap61();
            }
            else
            {
                this.toolTip.SetToolTip(this.screenButton, StringLookup.Get(1831299637));
                this.screenButton.PressedImage = ImageResources.GetBitmap66();
                this.screenButton.HoverImage = ImageResources.GetBitmap67();
                this.screenButton.NormalImage = ImageResources.GetBitmap68();
            }
        }
        // The page markup is concatenated from looked-up fragments in a fixed order. The only
        // computed values inserted are the browser width and height, so the page is sized to the
        // control as laid out by InitializeComponent. Reordering or dropping a fragment changes
        // the document structure.
        string html = StringLookup.Get(1831290717);
        html += StringLookup.Get(1831290789);
        html += StringLookup.Get(1831290813);
        html += StringLookup.Get(1831290864);
        html += StringLookup.Get(1831288882);
        html += StringLookup.Get(1831288949);
        html += StringLookup.Get(1831288903);
        html += StringLookup.Get(1831288999);
        html += StringLookup.Get(1831289000);
        html += StringLookup.Get(1831289018);
        html += StringLookup.Get(1831288977);
        html += StringLookup.Get(1831289066);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831289035);
        html += StringLookup.Get(1831289053);
        html += StringLookup.Get(1831289143);
        html += StringLookup.Get(1831289088);
        html += StringLookup.Get(1831289186);
        html += StringLookup.Get(1831289156);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831289251);
        html += StringLookup.Get(1831289256);
        html += StringLookup.Get(1831289224);
        html += StringLookup.Get(1831289331);
        html += StringLookup.Get(1831289053);
        html += StringLookup.Get(1831289299);
        html += StringLookup.Get(1831289386);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831289359);
        html += StringLookup.Get(1831289373);
        html += StringLookup.Get(1831289460);
        html += StringLookup.Get(1831289418);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831289517);
        html += StringLookup.Get(1831289530);
        // With the size set in InitializeComponent (0xf6 by 0xb9), these two lines insert 246 for
        // the width and 185 for the height.
        html = html + StringLookup.Get(1831289488) + this.browser.Width.ToString() + StringLookup.Get(1831289568);
        html = html + StringLookup.Get(1831289589) + this.browser.Height.ToString() + StringLookup.Get(1831289568);
        html += StringLookup.Get(1831289540);
        html += StringLookup.Get(1831289632);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831289603);
        html += StringLookup.Get(1831289625);
        // The height is inserted a second time here, again 185 at the initial size.
        html = html + StringLookup.Get(1831289589) + this.browser.Height.ToString() + StringLookup.Get(1831289568);
        html += StringLookup.Get(1831289720);
        html += StringLookup.Get(1831289053);
        html += StringLookup.Get(1831289681);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831289780);
        html += StringLookup.Get(1831289748);
        html += StringLookup.Get(1831289847);
        html += StringLookup.Get(1831289804);
        html += StringLookup.Get(1831291938);
        html += StringLookup.Get(1831291909);
        html += StringLookup.Get(1831292001);
        html += StringLookup.Get(1831291974);
        html += StringLookup.Get(1831291984);
        html += StringLookup.Get(1831292094);
        // Width minus 0x40 (64): at the initial width of 246 this inserts 182.
        html = html + StringLookup.Get(1831292052) + (this.browser.Width - 0x40).ToString() + StringLookup.Get(1831289568);
        html += StringLookup.Get(1831292128);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831292098);
        html += StringLookup.Get(1831289460);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831292205);
        html += StringLookup.Get(1831292168);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831292277);
        html += StringLookup.Get(1831292240);
        html += StringLookup.Get(1831292330);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831292300);
        html += StringLookup.Get(1831292411);
        html += StringLookup.Get(1831292372);
        html += StringLookup.Get(1831292459);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831292430);
        html += StringLookup.Get(1831292520);
        html += StringLookup.Get(1831292481);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831292579);
        html += StringLookup.Get(1831292553);
        html += StringLookup.Get(1831292669);
        html += StringLookup.Get(1831292624);
        html += StringLookup.Get(1831292712);
        html += StringLookup.Get(1831292673);
        html += StringLookup.Get(1831292699);
        html += StringLookup.Get(1831289460);
        html += StringLookup.Get(1831292798);
        html += StringLookup.Get(1831292837);
        html += StringLookup.Get(1831292802);
        html += StringLookup.Get(1831292824);
        html += StringLookup.Get(1831292879);
        html += StringLookup.Get(1831290933);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831290906);
        html += StringLookup.Get(1831290959);
        html += StringLookup.Get(1831292330);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831292553);
        html += StringLookup.Get(1831290970);
        html += StringLookup.Get(1831292481);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291060);
        html += StringLookup.Get(1831291036);
        html += StringLookup.Get(1831291126);
        html += StringLookup.Get(1831291087);
        html += StringLookup.Get(1831292669);
        html += StringLookup.Get(1831291170);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291194);
        html += StringLookup.Get(1831291245);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291257);
        html += StringLookup.Get(1831291307);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291270);
        html += StringLookup.Get(1831291364);
        html += StringLookup.Get(1831291332);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291355);
        html += StringLookup.Get(1831291393);
        html += StringLookup.Get(1831291419);
        html += StringLookup.Get(1831292240);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291508);
        html += StringLookup.Get(1831291482);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291582);
        html += StringLookup.Get(1831289386);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291631);
        html += StringLookup.Get(1831291601);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291697);
        html += StringLookup.Get(1831291757);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291715);
        html += StringLookup.Get(1831291824);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291797);
        html += StringLookup.Get(1831291854);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831291865);
        html += StringLookup.Get(1831291854);
        html += StringLookup.Get(1831293972);
        html += StringLookup.Get(1831292459);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831294059);
        html += StringLookup.Get(1831294115);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831294087);
        html += StringLookup.Get(1831294205);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831294268);
        html += StringLookup.Get(1831292240);
        html += StringLookup.Get(1831294316);
        html += StringLookup.Get(1831294274);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831294372);
        html += StringLookup.Get(1831294367);
        html += StringLookup.Get(1831294115);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831294440);
        html += StringLookup.Get(1831294420);
        html += StringLookup.Get(1831294502);
        html += StringLookup.Get(1831294471);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831294476);
        html += StringLookup.Get(1831294567);
        html += StringLookup.Get(1831294695);
        html += StringLookup.Get(1831294774);
        html += StringLookup.Get(1831294732);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831294816);
        html += StringLookup.Get(1831294789);
        html += StringLookup.Get(1831294868);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831294960);
        html += StringLookup.Get(1831294932);
        html += StringLookup.Get(1831292936);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831293117);
        html += StringLookup.Get(1831293078);
        html += StringLookup.Get(1831289386);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831293161);
        html += StringLookup.Get(1831289299);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831293133);
        html += StringLookup.Get(1831293151);
        html += StringLookup.Get(1831293240);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831293294);
        html += StringLookup.Get(1831293307);
        html += StringLookup.Get(1831293277);
        html += StringLookup.Get(1831293367);
        html += StringLookup.Get(1831293332);
        html += StringLookup.Get(1831293417);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831293380);
        html += StringLookup.Get(1831293401);
        html += StringLookup.Get(1831293489);
        html += StringLookup.Get(1831293462);
        html += StringLookup.Get(1831293547);
        html += StringLookup.Get(1831293504);
        html += StringLookup.Get(1831293605);
        html += StringLookup.Get(1831293626);
        html += StringLookup.Get(1831293599);
        html += StringLookup.Get(1831293684);
        html += StringLookup.Get(1831293641);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831293740);
        html += StringLookup.Get(1831293701);
        html += StringLookup.Get(1831292669);
        html += StringLookup.Get(1831293726);
        html += StringLookup.Get(1831293800);
        html += StringLookup.Get(1831293761);
        html += StringLookup.Get(1831293787);
        html += StringLookup.Get(1831293827);
        html += StringLookup.Get(1831293929);
        html += StringLookup.Get(1831293918);
        html += StringLookup.Get(1831292330);
        html += StringLookup.Get(1831296005);
        html += StringLookup.Get(1831296028);
        html += StringLookup.Get(1831292240);
        html += StringLookup.Get(1831296115);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831296075);
        html += StringLookup.Get(1831296174);
        html += StringLookup.Get(1831296184);
        html += StringLookup.Get(1831292240);
        html += StringLookup.Get(1831296147);
        html += StringLookup.Get(1831296241);
        html += StringLookup.Get(1831289299);
        html += StringLookup.Get(1831291087);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831296221);
        html += StringLookup.Get(1831296315);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831296367);
        html += StringLookup.Get(1831296331);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831296447);
        html += StringLookup.Get(1831296412);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831296448);
        html += StringLookup.Get(1831296550);
        html += StringLookup.Get(1831296567);
        html += StringLookup.Get(1831296521);
        html += StringLookup.Get(1831296538);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831296636);
        html += StringLookup.Get(1831293701);
        html += StringLookup.Get(1831292669);
        html += StringLookup.Get(1831292520);
        html += StringLookup.Get(1831296595);
        html += StringLookup.Get(1831293800);
        html += StringLookup.Get(1831293761);
        html += StringLookup.Get(1831296685);
        html += StringLookup.Get(1831293787);
        html += StringLookup.Get(1831296647);
        html += StringLookup.Get(1831293929);
        html += StringLookup.Get(1831296749);
        html += StringLookup.Get(1831292330);
        html += StringLookup.Get(1831296005);
        html += StringLookup.Get(1831296724);
        html += StringLookup.Get(1831296811);
        html += StringLookup.Get(1831296789);
        html += StringLookup.Get(1831296892);
        html += StringLookup.Get(1831296115);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831296931);
        html += StringLookup.Get(1831292240);
        html += StringLookup.Get(1831296900);
        html += StringLookup.Get(1831296921);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831297022);
        html += StringLookup.Get(1831296984);
        html += StringLookup.Get(1831295032);
        html += StringLookup.Get(1831291601);
        html += StringLookup.Get(1831296184);
        html += StringLookup.Get(1831296174);
        html += StringLookup.Get(1831295072);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831295053);
        html += StringLookup.Get(1831292240);
        html += StringLookup.Get(1831295149);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831295107);
        html += StringLookup.Get(1831295207);
        html += StringLookup.Get(1831295208);
        html += StringLookup.Get(1831295181);
        html += StringLookup.Get(1831295198);
        html += StringLookup.Get(1831295283);
        html += StringLookup.Get(1831295236);
        html += StringLookup.Get(1831295257);
        html += StringLookup.Get(1831295198);
        html += StringLookup.Get(1831295338);
        html += StringLookup.Get(1831295355);
        html += StringLookup.Get(1831295312);
        html += StringLookup.Get(1831295198);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831295393);
        html += StringLookup.Get(1831295409);
        html += StringLookup.Get(1831295362);
        html += StringLookup.Get(1831295380);
        html += StringLookup.Get(1831295483);
        html += StringLookup.Get(1831295527);
        html += StringLookup.Get(1831295530);
        html += StringLookup.Get(1831295590);
        html += StringLookup.Get(1831295565);
        html += StringLookup.Get(1831295666);
        html += StringLookup.Get(1831295640);
        html += StringLookup.Get(1831295855);
        html += StringLookup.Get(1831295857);
        html += StringLookup.Get(1831295914);
        html += StringLookup.Get(1831295969);
        html += StringLookup.Get(1831295855);
        html += StringLookup.Get(1831295855);
        html += StringLookup.Get(1831298074);
        html += StringLookup.Get(1831298208);
        html += StringLookup.Get(1831299692);
        html += StringLookup.Get(1831299669);
        html += StringLookup.Get(1831299888);
        html += StringLookup.Get(1831299845);
        html += StringLookup.Get(1831299923);
        html += StringLookup.Get(1831290717);
        html += StringLookup.Get(1831298520);
        html += StringLookup.Get(1831298381);
        html += StringLookup.Get(1831298612);
        html += StringLookup.Get(1831298653);
        html += StringLookup.Get(1831298387);
        html += StringLookup.Get(1831298721);
        html += StringLookup.Get(1831298750);
        html += StringLookup.Get(1831290717);
        html += StringLookup.Get(1831298753);
        html += StringLookup.Get(1831298830);
        html += StringLookup.Get(1831298890);
        html += StringLookup.Get(1831298528);
        html += StringLookup.Get(1831298910);
        html += StringLookup.Get(1831298653);
        html += StringLookup.Get(1831298387);
        html += StringLookup.Get(1831298721);
        html += StringLookup.Get(1831298750);
        html += StringLookup.Get(1831290717);
        html += StringLookup.Get(1831298753);
        html += StringLookup.Get(1831298830);
        html += StringLookup.Get(1831298890);
        html += StringLookup.Get(1831299064);
        html += StringLookup.Get(1831294471);
        html += StringLookup.Get(1831290717);
        html += StringLookup.Get(1831299022);
        html += StringLookup.Get(1831297065);
        html += StringLookup.Get(1831297149);
        html += StringLookup.Get(1831297181);
        html += StringLookup.Get(1831297245);
        html += StringLookup.Get(1831297314);
        html += StringLookup.Get(1831297464);
        html += StringLookup.Get(1831297480);
        html += StringLookup.Get(1831297632);
        html += StringLookup.Get(1831297658);
        html += StringLookup.Get(1831297673);
        html += StringLookup.Get(1831297690);
        html += StringLookup.Get(1831297782);
        html += StringLookup.Get(1831297792);
        html += StringLookup.Get(1831294471);
        html += StringLookup.Get(1831289028);
        html += StringLookup.Get(1831290717);
        html += StringLookup.Get(1831297811);
        html += StringLookup.Get(1831299022);
        html += StringLookup.Get(1831297914);
        html += StringLookup.Get(1831297948);
        html += StringLookup.Get(1831290717);
        html += StringLookup.Get(1831298014);
        html += StringLookup.Get(1831290717);
        html += StringLookup.Get(1831300111);
        html += StringLookup.Get(1831300327);
        html += StringLookup.Get(1831297792);
        html += StringLookup.Get(1831300393);
        html += StringLookup.Get(1831300327);
        html += StringLookup.Get(1831297792);
        html += StringLookup.Get(1831294471);
        html += StringLookup.Get(1831300542);
        html += StringLookup.Get(1831290717);
        html += StringLookup.Get(1831300483);
        html += StringLookup.Get(1831300582);
        html += StringLookup.Get(1831300652);
        html += StringLookup.Get(1831300658);
        html += StringLookup.Get(1831300627);
        html += StringLookup.Get(1831300652);
        html += StringLookup.Get(1831300698);
        html += StringLookup.Get(1831300778);
        html += StringLookup.Get(1831300795);
        // Assigning DocumentText loads the page asynchronously, so Document and its elements
        // cannot be relied on immediately after this line.
        browser.DocumentText = html;
        this.browser.Invalidate();
        this.Invalidate();
        // Pumps pending window messages so the invalidated controls repaint and the page load can
        // move on before the constructor returns.
        Application.DoEvents();
    }

    /// <summary>
    /// Ends the activity state once no TouchActivity call has happened for more than one second
    /// (TicksPerSecond, 10,000,000 ticks). Example: if the last call came 0.5 s before a tick,
    /// 5,000,000 ticks have passed and the timer keeps running. The next tick, 2.5 s after the
    /// call, stops it. The end script therefore runs between just over 1 s and about 3 s after the
    /// last activity.
    /// </summary>
    private void OnTypingTimerTick(object sender, EventArgs e)
    {
        if (DateTime.Now.Ticks - this.lastActivityTicks > TimeSpan.TicksPerSecond)
        {
            this.typingTimer.Stop();
            // Calls the same looked-up page script that ShowMessage calls when a message arrives.
            this.browser.Document.InvokeScript(StringLookup.Get(1831300001));
        }
    }

    /// <summary>
    /// May be called from any thread. It re-invokes itself on the UI thread through
    /// RefreshDelegate, because the timer and the browser document belong to that thread.
    /// </summary>
    public void TouchActivity()
    {
        if (this.InvokeRequired)
        {
            this.Invoke(new RefreshDelegate(this.TouchActivity));
        }
        else
        {
            // Only the first call after an idle period starts the timer and calls the start
            // script. Later calls while the timer runs only refresh the timestamp, which postpones
            // the idle check in OnTypingTimerTick.
            if (!this.typingTimer.Enabled)
            {
                this.typingTimer.Start();
                this.browser.Document.InvokeScript(StringLookup.Get(1831300016));
            }
            this.lastActivityTicks = DateTime.Now.Ticks;
        }
    }

    public void SetInputEnabled(bool enabled)
    {
        this.input.Enabled = enabled;
    }

    /// <summary>
    /// Incoming chat is shown as another party's message. The sender name comes from the caller
    /// rather than from ChatData, and only its Content is displayed.
    /// </summary>
    public void ShowChatData(string sender, ChatData data)
    {
        this.ShowMessage(false, sender, data.Content, false);
    }

    /// <summary>
    /// Stops the timer and calls the end script before appending, so an arriving message ends
    /// whatever TouchActivity started. The null-conditional call skips the script while no document
    /// exists yet.
    /// </summary>
    public void ShowMessage(bool isOwn, string sender, string message, bool isSystem)
    {
        this.typingTimer.Stop();
        this.browser.Document?.InvokeScript(StringLookup.Get(1831300001));
        this.AppendMessage(isOwn, sender, message, isSystem);
    }

    /// <summary>
    /// Shared by the Enter key and the send button. It does nothing unless the input reports user
    /// text and the text is non-empty.
    /// </summary>
    private void SendMessage(bool resetInput)
    {
        if (this.input.HasUserText && !string.IsNullOrEmpty(this.input.Text))
        {
            // Routes a ChatMessage from the root device to this client with the next session
            // sequence number. The payload is a serialized ChatData holding the sender's ID and
            // name, the recipient's name and the text.
            this.Session.SendData(new Data(this.Session.RootDevice.ID, this.Client.ID, BroadcastTypes.Route, DataTypes.ChatMessage, this.Client, this.Session.NextSequence(), new ChatData(this.Session.RootDevice.ID, this.Session.RootDevice.Name, this.Client.Name, this.input.Text).ToByte()));
            // The sent text is echoed into the local page as an own message, using the root
            // device's name as sender.
            this.AppendMessage(true, this.Session.RootDevice.Name, this.input.Text, false);
            this.input.Text = string.Empty;
            // The send button passes true to deactivate the input after sending. The Enter key
            // passes false, so typing can continue.
            if (resetInput)
            {
                this.input.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds one message entry and appends it to the page. It re-invokes itself on the UI thread
    /// when needed, and returns early when WaitForPage has queued a retry.
    /// </summary>
    public void AppendMessage(bool isOwn, string sender, string message, bool isSystem)
    {
        if (this.InvokeRequired)
        {
            this.Invoke(new AppendMessageDelegate(this.AppendMessage), new object[] { isOwn, sender, message, isSystem });
        }
        else
        {
            // Pumps pending messages before checking the page, giving a load already in progress a
            // chance to complete first.
            Application.DoEvents();
            // The page set in the constructor may still be loading: the message is added once it has loaded.
            if (this.browser.WaitForPage(() => this.AppendMessage(isOwn, sender, message, isSystem))) return;
            // Encoding happens only after the deferral check has returned. The lambda above
            // captures the sender and message parameter variables themselves, so encoding them
            // earlier would make a deferred call encode them twice.
            sender = WebUtility.HtmlEncode(sender);
            message = WebUtility.HtmlEncode(message);
            string html = string.Empty;
            // The three branches share the same steps: an icon embedded as base64 PNG, the sender,
            // the message through Methods.DetectUrl, then a timestamp. They differ in the icon
            // bitmap, the markup fragments, the created tag and the flag passed to the page
            // script.
            if (isSystem)
            {
                html += (StringLookup.Get(1831300866) + ImageEncoder.ToBase64(ImageResources.GetBitmap7(), ImageFormat.Png) + StringLookup.Get(1831300928) + sender + StringLookup.Get(1831300944));
                html = html + StringLookup.Get(1831301029) + sender + StringLookup.Get(1831301051);
                // DetectUrl receives the already encoded message, so whatever markup it adds is
                // not escaped again.
                html = html + StringLookup.Get(1831301007) + Methods.DetectUrl(message) + StringLookup.Get(1831301051);
                // The timestamp is local time when the entry is actually added. For a deferred
                // call, that is the time the page became available, not the time of the original
                // call.
                html = html + StringLookup.Get(1831301095) + DateTime.Now.ToString(StringLookup.Get(1831301118)) + StringLookup.Get(1831301058);
                // The target container is looked up by a fixed id on every call, so the page must
                // contain that element.
                HtmlElement container = this.browser.Document.Body.Document.GetElementById(StringLookup.Get(1831301077));
                var element = container.Document.CreateElement(StringLookup.Get(1831301082));
                element.InnerHtml = html;
                container.AppendChild(element);
                // The page script receives false for system messages. Only own messages pass true.
                this.browser.Document.InvokeScript(StringLookup.Get(1831299075), new object[] {
            false
        });
            }
            else
            {
                if (isOwn)
                {
                    // Own messages use bitmap 48 as the icon and share the message fragment with
                    // messages from the other party.
                    html += (StringLookup.Get(1831299088) + ImageEncoder.ToBase64(ImageResources.GetBitmap48(), ImageFormat.Png) + StringLookup.Get(1831300928) + sender + StringLookup.Get(1831300944));
                    html = html + StringLookup.Get(1831301029) + sender + StringLookup.Get(1831301051);
                    html = html + StringLookup.Get(1831299154) + Methods.DetectUrl(message) + StringLookup.Get(1831301051);
                    html = html + StringLookup.Get(1831301095) + DateTime.Now.ToString(StringLookup.Get(1831301118)) + StringLookup.Get(1831301058);
                    HtmlElement container = this.browser.Document.Body.Document.GetElementById(StringLookup.Get(1831301077));
                    var element = container.Document.CreateElement(StringLookup.Get(1831299244));
                    element.InnerHtml = html;
                    container.AppendChild(element);
                    // The flag passed to the page script is true only in this branch.
                    this.browser.Document.InvokeScript(StringLookup.Get(1831299075), new object[] {
                true
            });
                }
                else
                {
                    html += (StringLookup.Get(1831299209) + ImageEncoder.ToBase64(ImageResources.GetBitmap43(), ImageFormat.Png) + StringLookup.Get(1831300928) + sender + StringLookup.Get(1831300944));
                    // The other party's name is styled with Client.Forecolor, which is inserted
                    // into the markup as it stands, between looked-up fragments.
                    html = html + (StringLookup.Get(1831299276) + this.Client.Forecolor + StringLookup.Get(1831299380) + sender + StringLookup.Get(1831301051));
                    html = html + StringLookup.Get(1831299154) + Methods.DetectUrl(message) + StringLookup.Get(1831301051);
                    html = html + StringLookup.Get(1831301095) + DateTime.Now.ToString(StringLookup.Get(1831301118)) + StringLookup.Get(1831301058);
                    HtmlElement container = this.browser.Document.Body.Document.GetElementById(StringLookup.Get(1831301077));
                    var element = container.Document.CreateElement(StringLookup.Get(1831299386));
                    element.InnerHtml = html;
                    container.AppendChild(element);
                    this.browser.Document.InvokeScript(StringLookup.Get(1831299075), new object[] {
                false
            });
                }
            }
        }
    }

    /// <summary>
    /// Shows a request as chat entries. The sender shown is the requester followed by the creation
    /// time between two looked-up fragments. A request with a header produces two entries: the
    /// header under that label, then the content under the bare requester name. Without a header
    /// there is a single entry holding the content.
    /// </summary>
    public void ShowRequest(RequestData request)
    {
        if (!string.IsNullOrEmpty(request.Header))
        {
            // Entries are drawn as own messages on every actor type except RemoteViewerProgram,
            // where they appear as coming from the other party.
            this.AppendMessage(this.Session.RootDevice.ActorType != ActorTypes.RemoteViewerProgram, request.Requester + StringLookup.Get(1831299969) + request.CreatedAt + StringLookup.Get(1831299976), request.Header, false);
            this.AppendMessage(this.Session.RootDevice.ActorType != ActorTypes.RemoteViewerProgram, request.Requester, request.Content, false);
        }
        else
        {
            this.AppendMessage(this.Session.RootDevice.ActorType != ActorTypes.RemoteViewerProgram, request.Requester + StringLookup.Get(1831299969) + request.CreatedAt + StringLookup.Get(1831299976), request.Content, false);
        }
    }

    /// <summary>
    /// Enter sends the current text without deactivating the input.
    /// </summary>
    private void OnInputKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            // Suppressing the key press also stops KeyPress from firing for Enter, so sending does
            // not emit a typing packet.
            e.SuppressKeyPress = true;
            this.SendMessage(false);
        }
    }

    /// <summary>
    /// Every key press queues a routed Typing packet with no payload to this client. Each one uses
    /// up a session sequence number.
    /// </summary>
    private void OnInputKeyPress(object sender, KeyPressEventArgs e)
    {
        this.Session.pfAddPacketToSendingQueue(new Packet(this.Session.RootDevice.ID, this.Client.ID, BroadcastTypes.Route, DataTypes.Typing, this.Session.NextSequence(), 0, null, this.Client, this.Client.RemoteEndpoint));
    }

    /// <summary>
    /// Nothing happens for a disconnected client or one without a MemberRequest. On
    /// RemoteViewerProgram the button only requests the screen and repeated clicks while it is on
    /// do nothing. On other actor types it only stops a running screen.
    /// </summary>
    private void OnScreenButtonClick(object sender, EventArgs e)
    {
        if (!this.Client.IsDisconnected && this.Client.MemberRequest != null)
        {
            if (this.Session.RootDevice.ActorType == ActorTypes.RemoteViewerProgram)
            {
                if (!this.Client.IsCameraOn)
                {
                    // The flags are set before the request is queued, so a second click cannot
                    // queue a duplicate request.
                    this.Client.IsCameraOn = true;
                    this.Client.IsScreenFromRequest = true;
                    // The screen request is addressed to the MemberRequest's ID, not to the
                    // client's ID.
                    this.Session.pfAddPacketToSendingQueue(new Packet(this.Session.RootDevice.ID, this.Client.MemberRequest.ID, BroadcastTypes.Route, DataTypes.ScreenRequest, this.Session.NextSequence(), 0, null));
                }
            }
            else if (this.Client.IsCameraOn)
            {
                // The flag is cleared before StopScreen is called, so the client is already marked
                // off while the session stops the screen.
                this.Client.IsCameraOn = false;
                this.Session.StopScreen(this.Client);
            }
        }
    }

    /// <summary>
    /// Acts only for clients with a MemberRequest. The camera flag is cleared even when the client
    /// is disconnected, but the cancellation is sent only while it is connected.
    /// </summary>
    private void OnCloseButtonClick(object sender, EventArgs e)
    {
        if (this.Client.MemberRequest != null)
        {
            this.Client.IsCameraOn = false;
            if (!this.Client.IsDisconnected)
            {
                if (this.Session.RootDevice.ActorType == ActorTypes.RemoteViewerProgram)
                {
                    // Broadcasts a RequestCancelled notification carrying the MemberRequest's
                    // RequestId, with the next sequence number and no extra packet fields.
                    this.Session.pfAddPacketToSendingQueue(new Packet(this.Session.RootDevice.ID, this.Client.ID, BroadcastTypes.Broadcast, DataTypes.Notification, this.Session.NextSequence(), 0, new Notification(NotificationsTypes.RequestCancelled, this.Client.MemberRequest.RequestId).ToByte()));
                }
                else
                {
                    this.Session.pfAddPacketToSendingQueue(new Packet(this.Session.RootDevice.ID, this.Client.ID, BroadcastTypes.Broadcast, DataTypes.Notification, this.Session.NextSequence(), 0, new Notification(NotificationsTypes.RequestCancelled, this.Client.MemberRequest.RequestId).ToByte()));
                }
            }
        }
    }

    /// <summary>
    /// Disposes the components container, and through it the tooltip, before the base control
    /// releases its child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and places the child controls and wires their events. Close and screen buttons go to
    /// their handlers through AddActivated, the send button calls SendMessage(true), and the input
    /// gets KeyDown and KeyPress handlers. The frame (248 by 187 at 6,28) is one pixel larger on
    /// every side than the browser (246 by 185 at 7,29). Because it is added last it sits behind
    /// the browser, leaving a one-pixel border. The browser has its context menu and scroll bars
    /// turned off, and the whole control is 259 by 248 pixels.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        this.toolTip = new ToolTip(this.components);
        this.titleLabel = new Label();
        this.frame = new PictureBox();
        this.closeButton = new ImageButton();
        this.screenButton = new ImageButton();
        this.sendButton = new ImageButton();
        this.browser = new QuietWebBrowser();
        this.input = new ChatInput();
        ((ISupportInitialize)frame).BeginInit();
        base.SuspendLayout();
        titleLabel.BackColor = Color.Transparent;
        titleLabel.Font = new Font(StringLookup.Get(1831289891), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        titleLabel.Image = ImageResources.GetBitmap39();
        titleLabel.ImageAlign = ContentAlignment.MiddleLeft;
        titleLabel.Location = new Point(4, 6);
        titleLabel.Name = StringLookup.Get(1831299984);
        titleLabel.Size = new Size(250, 0x16);
        titleLabel.TabIndex = 0x2a;
        titleLabel.Text = StringLookup.Get(1831300064);
        titleLabel.TextAlign = ContentAlignment.MiddleLeft;
        frame.BackColor = SystemColors.ControlDark;
        frame.Location = new Point(6, 0x1c);
        frame.Name = StringLookup.Get(1831300045);
        frame.Size = new Size(0xf8, 0xbb);
        frame.TabIndex = 0x16;
        frame.TabStop = false;
        closeButton.BackgroundImage = ImageResources.GetBitmap71();
        closeButton.BackgroundImageLayout = ImageLayout.Stretch;
        closeButton.Cursor = Cursors.Hand;
        closeButton.Location = new Point(0xd4, 7);
        closeButton.Margin = new Padding(4);
        closeButton.PressedImage = ImageResources.GetBitmap69();
        closeButton.HoverImage = ImageResources.GetBitmap70();
        closeButton.Name = StringLookup.Get(1831300059);
        closeButton.NormalImage = ImageResources.GetBitmap71();
        closeButton.Size = new Size(0x12, 0x14);
        closeButton.TabIndex = 0x2c;
        toolTip.SetToolTip(closeButton, StringLookup.Get(1831302196));
        closeButton.AddActivated(new EventHandler(this.OnCloseButtonClick));
        screenButton.BackgroundImage = ImageResources.GetBitmap61();
        screenButton.BackgroundImageLayout = ImageLayout.Stretch;
        screenButton.Cursor = Cursors.Hand;
        screenButton.Location = new Point(0xe7, 7);
        screenButton.Margin = new Padding(4);
        screenButton.PressedImage = ImageResources.GetBitmap59();
        screenButton.HoverImage = ImageResources.GetBitmap60();
        screenButton.Name = StringLookup.Get(1831302175);
        screenButton.NormalImage = ImageResources.GetBitmap61();
        screenButton.Size = new Size(0x16, 0x14);
        screenButton.TabIndex = 0x2b;
        toolTip.SetToolTip(screenButton, StringLookup.Get(1831299580));
        screenButton.AddActivated(new EventHandler(this.OnScreenButtonClick));
        sendButton.BackgroundImage = ImageResources.GetBitmap6();
        sendButton.BackgroundImageLayout = ImageLayout.Stretch;
        sendButton.Cursor = Cursors.Hand;
        sendButton.Location = new Point(0xe7, 0xdd);
        sendButton.Margin = new Padding(4);
        sendButton.PressedImage = ImageResources.GetBitmap4();
        sendButton.HoverImage = ImageResources.GetBitmap5();
        sendButton.Name = StringLookup.Get(1831302263);
        sendButton.NormalImage = ImageResources.GetBitmap6();
        sendButton.Size = new Size(0x17, 0x16);
        sendButton.TabIndex = 0x15;
        toolTip.SetToolTip(sendButton, StringLookup.Get(1831302208));
        sendButton.AddActivated((sender, e) => this.SendMessage(true));
        browser.IsWebBrowserContextMenuEnabled = false;
        browser.Location = new Point(7, 0x1d);
        browser.Name = StringLookup.Get(1831300839);
        browser.ScrollBarsEnabled = false;
        browser.Size = new Size(0xf6, 0xb9);
        browser.TabIndex = 0xd;
        browser.TabStop = false;
        input.SetPlaceholder(StringLookup.Get(1831300840));
        input.Font = new Font(StringLookup.Get(1831289891), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        input.Location = new Point(6, 0xdd);
        input.Name = StringLookup.Get(1831300859);
        input.Size = new Size(0xdf, 0x16);
        input.TabIndex = 12;
        input.KeyDown += new KeyEventHandler(this.OnInputKeyDown);
        input.KeyPress += new KeyPressEventHandler(this.OnInputKeyPress);
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        base.Controls.Add(this.closeButton);
        base.Controls.Add(this.screenButton);
        base.Controls.Add(this.titleLabel);
        base.Controls.Add(this.sendButton);
        base.Controls.Add(this.browser);
        base.Controls.Add(this.input);
        base.Controls.Add(this.frame);
        this.BackColor = Color.Transparent;
        base.Name = StringLookup.Get(1831302233);
        base.Size = new Size(0x103, 0xf8);
        ((ISupportInitialize)frame).EndInit();
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    /// <summary>
    /// Matches TouchActivity so it can be re-invoked on the UI thread.
    /// </summary>
    private delegate void RefreshDelegate();

    /// <summary>
    /// Matches AppendMessage's signature so the call and its four arguments can be marshalled
    /// through Invoke.
    /// </summary>
    private delegate void AppendMessageDelegate(bool isOwn, string sender, string message, bool isSystem);
}
