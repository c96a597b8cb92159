/*
 * Shows one chat channel in a browser control and sends what the user types to the other side
 * through a ClientSession. The constructor builds an HTML page from StringLookup.akh pieces and
 * loads it. Sent messages (sendMessage) and received ones (ShowChatMessage, DisplayMessage) all
 * end in AppendMessage. AppendMessage moves to the UI thread, waits for the page, HTML-encodes the
 * input and appends a new element to the page. MarkActivity and a two-second timer run one page
 * script when activity starts and another once activity stops or a message arrives. Every key
 * press in the input queues a typing packet, and Enter or the button sends the text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.Windows.Forms;

public sealed class ChatControl : UserControl
{
	/// <summary>
	/// Designer-only constructor: it builds the layout but leaves session, channelId and
	/// channelName at their defaults, does not hook the timer's Tick handler and loads no page.
	/// </summary>
	public ChatControl()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Runtime constructor. It must run InitializeComponent first, because the page built below
	/// reads the browser's designer size.
	/// </summary>
	public ChatControl(ClientSession session, int channelId, string channelName)
	{
		InitializeComponent();
		// The timer only matters between MarkActivity and timer_Tick. Its two-second interval
		// combined with the one-second threshold in timer_Tick means a tick stops it unless
		// activity was marked less than a second earlier.
		timer.Interval			= 2000; // = 2 second
		timer.Tick				+= timer_Tick;

		// The session and channel values are used by every send: sendMessage uses all three, and
		// the key-press handler uses session and channelId.
		this.session			= session;
		this.channelId			= channelId;
		this.channelName		= channelName;

		// The page is put together by appending StringLookup.akh pieces in this exact order. Only
		// the size values computed below are inserted between them, so moving or dropping a line
		// changes the markup that AppendMessage and the invoked scripts depend on.
		string html				= StringLookup.akh(1831290717);
		// These sizes are read after InitializeComponent, so with the designer's 246 by 185
		// browser they are "246" and "185".
		string width			= webBrowser.Width.ToString();
		string height			= webBrowser.Height.ToString();
		// This width is 64 pixels narrower than the browser. For a 246-pixel browser it becomes
		// "182".
		string textboxWidth		= (webBrowser.Width-64).ToString();

		html += StringLookup.akh(1831290789);
		html += StringLookup.akh(1831290813);
		html += StringLookup.akh(1831290864);

		html += StringLookup.akh(1831288882);
		html += StringLookup.akh(1831288949);
		html += StringLookup.akh(1831288903);
		html += StringLookup.akh(1831288999);

		html += StringLookup.akh(1831289000);
		html += StringLookup.akh(1831289018);
		html += StringLookup.akh(1831288977);
		html += StringLookup.akh(1831289066);

		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831289035);
		html += StringLookup.akh(1831289053);
		html += StringLookup.akh(1831289143);

		html += StringLookup.akh(1831289088);
		html += StringLookup.akh(1831289186);
		html += StringLookup.akh(1831289156);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831289251);
		html += StringLookup.akh(1831289256);
		html += StringLookup.akh(1831289224);
		html += StringLookup.akh(1831289331);

		html += StringLookup.akh(1831289053);
		html += StringLookup.akh(1831289299);
		html += StringLookup.akh(1831289386);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831289359);
		html += StringLookup.akh(1831289373);
		html += StringLookup.akh(1831289460);
		html += StringLookup.akh(1831289418);

		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831289517);
		html += StringLookup.akh(1831289530);
		// The browser width is inserted between two fixed pieces. The same closing piece
		// 1831289568 follows each inserted size in this method.
		html += StringLookup.akh(1831289488) + width  + StringLookup.akh(1831289568);

		// The browser height is inserted here and again further down, both times with the same
		// surrounding pieces.
		html += StringLookup.akh(1831289589) + height + StringLookup.akh(1831289568);
		html += StringLookup.akh(1831289540);
		html += StringLookup.akh(1831289632);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831289603);
		html += StringLookup.akh(1831289625);
		html += StringLookup.akh(1831289589) + height + StringLookup.akh(1831289568);
		html += StringLookup.akh(1831289720);

		html += StringLookup.akh(1831289053);
		html += StringLookup.akh(1831289681);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831289780);

		html += StringLookup.akh(1831289748);
		html += StringLookup.akh(1831289847);
		html += StringLookup.akh(1831289804);
		html += StringLookup.akh(1831291938);

		html += StringLookup.akh(1831291909);
		html += StringLookup.akh(1831292001);
		html += StringLookup.akh(1831291974);
		html += StringLookup.akh(1831291984);

		html += StringLookup.akh(1831292094);
		// Here the narrowed width computed above goes into the page.
		html += StringLookup.akh(1831292052) + textboxWidth + StringLookup.akh(1831289568);
		html += StringLookup.akh(1831292128);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831292098);
		html += StringLookup.akh(1831289460);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831292205);

		html += StringLookup.akh(1831292168);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831292277);
		html += StringLookup.akh(1831292240);

		html += StringLookup.akh(1831292330);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831292300);
		html += StringLookup.akh(1831292411);

		html += StringLookup.akh(1831292372);
		html += StringLookup.akh(1831292459);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831292430);

		html += StringLookup.akh(1831292520);
		html += StringLookup.akh(1831292481);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831292579);

		html += StringLookup.akh(1831292553);
		html += StringLookup.akh(1831292669);
		html += StringLookup.akh(1831292624);
		html += StringLookup.akh(1831292712);

		html += StringLookup.akh(1831292673);
		html += StringLookup.akh(1831292699);
		html += StringLookup.akh(1831289460);
		html += StringLookup.akh(1831292798);

		html += StringLookup.akh(1831292837);
		html += StringLookup.akh(1831292802);
		html += StringLookup.akh(1831292824);
		html += StringLookup.akh(1831292879);

		html += StringLookup.akh(1831290933);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831290906);
		html += StringLookup.akh(1831290959);

		html += StringLookup.akh(1831292330);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831292553);
		html += StringLookup.akh(1831290970);

		html += StringLookup.akh(1831292481);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831291060);
		html += StringLookup.akh(1831291036);

		html += StringLookup.akh(1831291126);
		html += StringLookup.akh(1831291087);
		html += StringLookup.akh(1831292669);
		html += StringLookup.akh(1831291170);

		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831291194);
		html += StringLookup.akh(1831291245);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831291257);
		html += StringLookup.akh(1831291307);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831291270);

		html += StringLookup.akh(1831291364);
		html += StringLookup.akh(1831291332);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831291355);

		html += StringLookup.akh(1831291393);
		html += StringLookup.akh(1831291419);
		html += StringLookup.akh(1831292240);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831291508);
		html += StringLookup.akh(1831291482);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831291582);

		html += StringLookup.akh(1831289386);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831291631);
		html += StringLookup.akh(1831291601);

		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831291697);
		html += StringLookup.akh(1831291757);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831291715);
		html += StringLookup.akh(1831291824);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831291797);

		html += StringLookup.akh(1831291854);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831291865);
		html += StringLookup.akh(1831291854);

		html += StringLookup.akh(1831293972);
		html += StringLookup.akh(1831292459);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831294059);

		html += StringLookup.akh(1831294115);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831294087);
		html += StringLookup.akh(1831294205);

		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831294268);
		html += StringLookup.akh(1831292240);
		html += StringLookup.akh(1831294316);

		html += StringLookup.akh(1831294274);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831294372);
		html += StringLookup.akh(1831294367);

		html += StringLookup.akh(1831294115);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831294440);
		html += StringLookup.akh(1831294420);

		html += StringLookup.akh(1831294502);
		html += StringLookup.akh(1831294471);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831294476);

		html += StringLookup.akh(1831294567);
		html += StringLookup.akh(1831294695);
		html += StringLookup.akh(1831294774);
		html += StringLookup.akh(1831294732);

		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831294816);
		html += StringLookup.akh(1831294789);
		html += StringLookup.akh(1831294868);

		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831294960);
		html += StringLookup.akh(1831294932);
		html += StringLookup.akh(1831292936);

		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831293117);
		html += StringLookup.akh(1831293078);
		html += StringLookup.akh(1831289386);

		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831293161);
		html += StringLookup.akh(1831289299);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831293133);
		html += StringLookup.akh(1831293151);
		html += StringLookup.akh(1831293240);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831293294);
		html += StringLookup.akh(1831293307);
		html += StringLookup.akh(1831293277);
		html += StringLookup.akh(1831293367);

		html += StringLookup.akh(1831293332);
		html += StringLookup.akh(1831293417);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831293380);

		html += StringLookup.akh(1831293401);
		html += StringLookup.akh(1831293489);
		html += StringLookup.akh(1831293462);
		html += StringLookup.akh(1831293547);

		html += StringLookup.akh(1831293504);
		html += StringLookup.akh(1831293605);
		html += StringLookup.akh(1831293626);
		html += StringLookup.akh(1831293599);

		html += StringLookup.akh(1831293684);
		html += StringLookup.akh(1831293641);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831293740);

		html += StringLookup.akh(1831293701);
		html += StringLookup.akh(1831292669);
		html += StringLookup.akh(1831293726);
		html += StringLookup.akh(1831293800);

		html += StringLookup.akh(1831293761);
		html += StringLookup.akh(1831293787);
		html += StringLookup.akh(1831293827);
		html += StringLookup.akh(1831293929);

		html += StringLookup.akh(1831293918);
		html += StringLookup.akh(1831292330);
		html += StringLookup.akh(1831296005);
		html += StringLookup.akh(1831296028);

		html += StringLookup.akh(1831292240);
		html += StringLookup.akh(1831296115);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831296075);

		html += StringLookup.akh(1831296174);
		html += StringLookup.akh(1831296184);
		html += StringLookup.akh(1831292240);
		html += StringLookup.akh(1831296147);

		html += StringLookup.akh(1831296241);
		html += StringLookup.akh(1831289299);
		html += StringLookup.akh(1831291087);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831296221);
		html += StringLookup.akh(1831296315);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831296367);

		html += StringLookup.akh(1831296331);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831296447);
		html += StringLookup.akh(1831296412);

		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831296448);
		html += StringLookup.akh(1831296550);
		html += StringLookup.akh(1831296567);

		html += StringLookup.akh(1831296521);
		html += StringLookup.akh(1831296538);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831296636);

		html += StringLookup.akh(1831293701);
		html += StringLookup.akh(1831292669);
		html += StringLookup.akh(1831292520);
		html += StringLookup.akh(1831296595);

		html += StringLookup.akh(1831293800);
		html += StringLookup.akh(1831293761);
		html += StringLookup.akh(1831296685);
		html += StringLookup.akh(1831293787);

		html += StringLookup.akh(1831296647);
		html += StringLookup.akh(1831293929);
		html += StringLookup.akh(1831296749);
		html += StringLookup.akh(1831292330);

		html += StringLookup.akh(1831296005);
		html += StringLookup.akh(1831296724);
		html += StringLookup.akh(1831296811);
		html += StringLookup.akh(1831296789);

		html += StringLookup.akh(1831296892);
		html += StringLookup.akh(1831296115);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831296931);

		html += StringLookup.akh(1831292240);
		html += StringLookup.akh(1831296900);
		html += StringLookup.akh(1831296921);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831297022);
		html += StringLookup.akh(1831296984);
		html += StringLookup.akh(1831295032);
		html += StringLookup.akh(1831291601);

		html += StringLookup.akh(1831296184);
		html += StringLookup.akh(1831296174);
		html += StringLookup.akh(1831295072);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831295053);
		html += StringLookup.akh(1831292240);
		html += StringLookup.akh(1831295149);
		html += StringLookup.akh(1831289028);

		html += StringLookup.akh(1831295107);
		html += StringLookup.akh(1831295207);
		html += StringLookup.akh(1831295208);
		html += StringLookup.akh(1831295181);

		html += StringLookup.akh(1831295198);
		html += StringLookup.akh(1831295283);
		html += StringLookup.akh(1831295236);
		html += StringLookup.akh(1831295257);

		html += StringLookup.akh(1831295198);
		html += StringLookup.akh(1831295338);
		html += StringLookup.akh(1831295355);
		html += StringLookup.akh(1831295312);

		html += StringLookup.akh(1831295198);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831295393);
		html += StringLookup.akh(1831295409);

		html += StringLookup.akh(1831295362);
		html += StringLookup.akh(1831295380);
		html += StringLookup.akh(1831295483);
		html += StringLookup.akh(1831295527);

		html += StringLookup.akh(1831295530);
		html += StringLookup.akh(1831295590);
		html += StringLookup.akh(1831295565);
		html += StringLookup.akh(1831295666);

		html += StringLookup.akh(1831295640);
		html += StringLookup.akh(1831295855);
		html += StringLookup.akh(1831295857);
		html += StringLookup.akh(1831295914);

		html += StringLookup.akh(1831295969);
		html += StringLookup.akh(1831295855);
		html += StringLookup.akh(1831295855);
		html += StringLookup.akh(1831298074);

		html += StringLookup.akh(1831298208);
		html += StringLookup.akh(1831299692);
		html += StringLookup.akh(1831299669);
		html += StringLookup.akh(1831299888);

		html += StringLookup.akh(1831299845);
		html += StringLookup.akh(1831299923);
		html += StringLookup.akh(1831290717);
		html += StringLookup.akh(1831298520);

		html += StringLookup.akh(1831298381);
		html += StringLookup.akh(1831298612);
		html += StringLookup.akh(1831298653);
		html += StringLookup.akh(1831298387);

		html += StringLookup.akh(1831298721);
		html += StringLookup.akh(1831298750);
		html += StringLookup.akh(1831290717);
		html += StringLookup.akh(1831298753);

		html += StringLookup.akh(1831298830);
		html += StringLookup.akh(1831298890);
		html += StringLookup.akh(1831298528);
		html += StringLookup.akh(1831298910);

		html += StringLookup.akh(1831298653);
		html += StringLookup.akh(1831298387);
		html += StringLookup.akh(1831298721);
		html += StringLookup.akh(1831298750);

		html += StringLookup.akh(1831290717);
		html += StringLookup.akh(1831298753);
		html += StringLookup.akh(1831298830);
		html += StringLookup.akh(1831298890);

		html += StringLookup.akh(1831299064);
		html += StringLookup.akh(1831294471);
		html += StringLookup.akh(1831290717);
		html += StringLookup.akh(1831299022);

		html += StringLookup.akh(1831297065);
		html += StringLookup.akh(1831297149);
		html += StringLookup.akh(1831297181);
		html += StringLookup.akh(1831297245);

		html += StringLookup.akh(1831297314);
		html += StringLookup.akh(1831297464);
		html += StringLookup.akh(1831297480);
		html += StringLookup.akh(1831297632);

		html += StringLookup.akh(1831297658);
		html += StringLookup.akh(1831297673);
		html += StringLookup.akh(1831297690);
		html += StringLookup.akh(1831297782);

		html += StringLookup.akh(1831297792);
		html += StringLookup.akh(1831294471);
		html += StringLookup.akh(1831289028);
		html += StringLookup.akh(1831290717);

		html += StringLookup.akh(1831297811);
		html += StringLookup.akh(1831299022);
		html += StringLookup.akh(1831297914);
		html += StringLookup.akh(1831297948);

		html += StringLookup.akh(1831290717);
		html += StringLookup.akh(1831298014);
		html += StringLookup.akh(1831290717);
		html += StringLookup.akh(1831300111);

		html += StringLookup.akh(1831300327);
		html += StringLookup.akh(1831297792);
		html += StringLookup.akh(1831300393);
		html += StringLookup.akh(1831300327);

		html += StringLookup.akh(1831297792);
		html += StringLookup.akh(1831294471);
		html += StringLookup.akh(1831300542);
		html += StringLookup.akh(1831290717);

		html += StringLookup.akh(1831300483);
		html += StringLookup.akh(1831300582);
		html += StringLookup.akh(1831300652);
		html += StringLookup.akh(1831300658);

		html += StringLookup.akh(1831300627);
		html += StringLookup.akh(1831300652);
		html += StringLookup.akh(1831300698);
		html += StringLookup.akh(1831300778);

		// This piece closes the page before it is handed to the browser.
		html += StringLookup.akh(1831300795);

		// Setting DocumentText starts the load, but the load does not finish here. That is why
		// AppendMessage calls WaitForPage before touching the document.
		webBrowser.DocumentText = html;
		webBrowser.Invalidate();
		Invalidate();
		// Pumps pending window messages so the repaints requested just above, and any early load
		// work, are handled before the constructor returns.
		Application.DoEvents();
	}

	/// <summary>
	/// Disposes the designer container when there is one, then lets the base class release the
	/// child controls.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Component Designer
	/// <summary>
	/// Designer layout. pictureBox2 sits one pixel up and left of the browser and is two pixels
	/// larger, so it shows as a frame around it. Because it is added to Controls last, it lies
	/// beneath the other controls. The 22-pixel input row under them holds the text box (223 wide)
	/// and the send button at x 231. The send button calls sendMessage(true), while Enter in the
	/// text box calls sendMessage(false).
	/// </summary>
	private void InitializeComponent()
	{
		this.pictureBox2 = new System.Windows.Forms.PictureBox();
		this.label1 = new System.Windows.Forms.Label();
		this.pictureBoxButton2 = new ImageButton();
		this.webBrowser = new QuietWebBrowser();
		this.textBoxEX2 = new ChatInput();
		((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
		this.SuspendLayout();
		// 
		// pictureBox2
		// 
		this.pictureBox2.BackColor = System.Drawing.SystemColors.ControlDark;
		this.pictureBox2.Location = new System.Drawing.Point(6, 28);
		this.pictureBox2.Name = StringLookup.akh(1831300045);
		this.pictureBox2.Size = new System.Drawing.Size(248, 187);
		this.pictureBox2.TabIndex = 22;
		this.pictureBox2.TabStop = false;
		// 
		// label1
		// 
		this.label1.BackColor = System.Drawing.Color.Transparent;
		this.label1.Font = new System.Drawing.Font(StringLookup.akh(1831289891), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.label1.Image = ImageResources.GetBitmap39();
		this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label1.Location = new System.Drawing.Point(4, 6);
		this.label1.Name = StringLookup.akh(1831299984);
		this.label1.Size = new System.Drawing.Size(250, 22);
		this.label1.TabIndex = 42;
		this.label1.Text = StringLookup.akh(1831300064);
		this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// pictureBoxButton2
		// 
		this.pictureBoxButton2.BackgroundImage = ImageResources.GetBitmap6();
		this.pictureBoxButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		this.pictureBoxButton2.Cursor = System.Windows.Forms.Cursors.Hand;
		this.pictureBoxButton2.Location = new System.Drawing.Point(231, 221);
		this.pictureBoxButton2.Margin = new System.Windows.Forms.Padding(4);
		this.pictureBoxButton2.PressedImage = ImageResources.GetBitmap4();
		this.pictureBoxButton2.HoverImage = ImageResources.GetBitmap5();
		this.pictureBoxButton2.Name = StringLookup.akh(1831302263);
		this.pictureBoxButton2.NormalImage = ImageResources.GetBitmap6();
		this.pictureBoxButton2.Size = new System.Drawing.Size(23, 22);
		this.pictureBoxButton2.TabIndex = 21;
		this.pictureBoxButton2.AddActivated((sender, e) => sendMessage(true));
		// 
		// webBrowser
		// 
		this.webBrowser.IsWebBrowserContextMenuEnabled = false;
		this.webBrowser.Location = new System.Drawing.Point(7, 29);
		this.webBrowser.Name = StringLookup.akh(1831300839);
		this.webBrowser.ScrollBarsEnabled = false;
		this.webBrowser.Size = new System.Drawing.Size(246, 185);
		this.webBrowser.TabIndex = 13;
		this.webBrowser.TabStop = false;
		// 
		// textBoxEX2
		// 
		this.textBoxEX2.SetPlaceholder(StringLookup.akh(1831300840));
		this.textBoxEX2.Font = new System.Drawing.Font(StringLookup.akh(1831289891), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.textBoxEX2.Location = new System.Drawing.Point(6, 221);
		this.textBoxEX2.Name = StringLookup.akh(1831300859);
		this.textBoxEX2.Size = new System.Drawing.Size(223, 22);
		this.textBoxEX2.TabIndex = 12;
		this.textBoxEX2.KeyDown += textBoxEX2_KeyDown;
		this.textBoxEX2.KeyPress += textBoxEX2_KeyPress;
		// 
		// ChatControl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.Transparent;
		this.Controls.Add(this.label1);
		this.Controls.Add(this.pictureBoxButton2);
		this.Controls.Add(this.webBrowser);
		this.Controls.Add(this.textBoxEX2);
		this.Controls.Add(this.pictureBox2);
		this.Name = StringLookup.akh(1831302470);
		this.Size = new System.Drawing.Size(259, 248);
		((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion

	/// <summary>
	/// Nothing in the shown code assigns this, so Dispose only disposes it when it is set
	/// elsewhere.
	/// </summary>
	private IContainer components;
	/// <summary>
	/// Shows the page and all messages. Every DOM access and script call in this class goes through
	/// it.
	/// </summary>
	private QuietWebBrowser webBrowser;
	/// <summary>
	/// The message input. HasUserText and Text together decide whether sendMessage sends anything.
	/// </summary>
	private ChatInput textBoxEX2;
	private ImageButton pictureBoxButton2;
	private PictureBox pictureBox2;
	private Label label1;
	/// <summary>
	/// Used to send chat and typing data. It must be set (runtime constructor) before the user can
	/// type or send.
	/// </summary>
	public ClientSession session;
	public int channelId;
	public string channelName;
	/// <summary>
	/// DateTime ticks (100 ns units) of the last MarkActivity call. timer_Tick compares the current
	/// time against it.
	/// </summary>
	private long linkUpdateTime;
	/// <summary>
	/// Picked once per control from Shared.Instance.Colors. Only other users' names are drawn with
	/// it, in AppendMessage's last branch.
	/// </summary>
	private string forecolor = Shared.Instance.Colors[new Random().Next(0, Shared.Instance.Colors.Length - 1)];
	/// <summary>
	/// Started by MarkActivity and stopped by timer_Tick or DisplayMessage, so while it runs, the
	/// page script for ongoing activity is in effect.
	/// </summary>
	private Timer timer = new Timer();

	/// <summary>
	/// Runs the same page script as DisplayMessage, but only after activity has gone quiet.
	/// </summary>
	void timer_Tick(object sender, EventArgs e)
	{
		// TicksPerSecond is 10,000,000. Example: MarkActivity at 0 s and a tick at 2 s give
		// 20,000,000 > 10,000,000, so the timer stops. A MarkActivity at 1.5 s would push the stop
		// to the next tick.
		if (DateTime.Now.Ticks - linkUpdateTime > TimeSpan.TicksPerSecond)
		{
			// Stopping first means the next MarkActivity sees the timer off and runs the start
			// script again.
			timer.Stop();
			webBrowser.Document.InvokeScript(StringLookup.akh(1831300001));
		}
	}

	/// <summary>
	/// Called from other code, possibly off the UI thread, each time the other side shows activity.
	/// It only refreshes the timestamp while the timer is already running.
	/// </summary>
	public void MarkActivity()
	{
		if (InvokeRequired) 				
		{
			// Invoke is synchronous: the calling thread waits while the call runs again on the UI
			// thread, then returns.
			Invoke(new RefreshDelegate(MarkActivity)); 
			return; 
		}

		// The start script runs only on the transition from idle to active, not on every call.
		if (!timer.Enabled)
		{
			timer.Start();
			webBrowser.Document.InvokeScript(StringLookup.akh(1831300016)); 
		}

		// Updated on every call, including the first, so timer_Tick measures from the latest
		// activity.
		linkUpdateTime = DateTime.Now.Ticks;
	}

	/// <summary>
	/// Turns the message input on or off. A disabled input gets no key events, so it neither sends
	/// messages nor queues typing packets.
	/// </summary>
	public void SetInputEnabled(bool enabled)
	{
		if (enabled)
			textBoxEX2.Enabled = true;
		else
			textBoxEX2.Enabled = false;
	}

	/// <summary>
	/// Shows a received chat message as someone else's, without the icon branch. The id becomes the
	/// shown sender name and Content becomes the text.
	/// </summary>
	public void ShowChatMessage(string id, Shared.ChatData Chatdata)
	{
		DisplayMessage(false, id, Chatdata.Content, false);
	}

	/// <summary>
	/// Any displayed message ends the activity state: the timer stops and the same script as in
	/// timer_Tick runs, whether or not a second has passed.
	/// </summary>
	public void DisplayMessage(bool mine, string from, string html, bool addStreamerIcon)
	{
		timer.Stop();
		// The null-conditional skips the script while the browser has no document yet. The message
		// is still passed on, and AppendMessage waits for the page.
		webBrowser.Document?.InvokeScript(StringLookup.akh(1831300001)); 

		AppendMessage(mine, from, html, addStreamerIcon);
	}

	/// <summary>
	/// clear is true only from the send button. It then also deactivates the input, while Enter
	/// leaves it active for the next message.
	/// </summary>
	void sendMessage(bool clear)
	{
		// Both checks must pass. An input showing its placeholder or an empty text sends nothing
		// and leaves the input unchanged.
		if (textBoxEX2.HasUserText && !String.IsNullOrEmpty(textBoxEX2.Text))
		{
			// A single packet carries the text: a Route broadcast of type ChatMessage for this
			// channel, with a new sequence number from the session and a ChatData payload naming
			// the root device and the channel.
			session.SendData(new Shared.Data(session.RootDevice.ID, channelId, Shared.BroadcastTypes.Route, Shared.DataTypes.ChatMessage, session.NextSequence(), new Shared.ChatData(session.RootDevice.ID, session.RootDevice.Name, channelName, textBoxEX2.Text).ToByte()));
			// The sender's own message is shown locally as "mine" right after sending. The text is
			// still raw here, and AppendMessage encodes it.
			AppendMessage(true, session.RootDevice.Name, textBoxEX2.Text, false);

			// The text is cleared only after it was both sent and shown, so both calls see the
			// same text.
			textBoxEX2.Text = String.Empty;
			if (clear)
				textBoxEX2.SetActive(false);
		}
	}

	/// <summary>
	/// Appends one message to the page and shows the sender's name and the current local time. It
	/// can be called from any thread.
	/// </summary>
	public void AppendMessage(bool mine, string from, string html, bool addStreamerIcon)
	{
		// Like MarkActivity, this re-enters on the UI thread with the same four arguments and
		// blocks the caller until it finishes.
		if (InvokeRequired) { Invoke(new AppendMessageDelegate(AppendMessage), mine, from, html, addStreamerIcon); return; }
		// The page set in the constructor may still be loading: the message is added once it has loaded.
		if (webBrowser.WaitForPage(() => AppendMessage(mine, from, html, addStreamerIcon))) return;

		// Both the name and the text are HTML-encoded, so markup in them shows as plain text
		// instead of changing the page.
		from = WebUtility.HtmlEncode(from);
		// DetectUrl below is applied to this encoded text, so it works on the escaped form.
		html = WebUtility.HtmlEncode(html);

		// This pumps pending window messages before the DOM is edited, so other queued handlers
		// can run at this point.
		Application.DoEvents();
		string htmlBody = String.Empty;

		// The icon flag wins over mine: a message flagged for the icon takes this branch even if
		// it is the user's own.
		if (addStreamerIcon)
		{
			// Each branch builds four fragments in the same order. An image embedded as a base64
			// PNG (with the name inserted), the name, the text with links from DetectUrl, and a
			// timestamp formatted by a StringLookup format string.
			htmlBody = htmlBody + StringLookup.akh(1831300866) + ImageEncoder.ToBase64(ImageResources.GetBitmap7(), ImageFormat.Png) + StringLookup.akh(1831300928) + from + StringLookup.akh(1831300944);
			htmlBody = htmlBody + StringLookup.akh(1831301029) + from + StringLookup.akh(1831301051);
			htmlBody = htmlBody + StringLookup.akh(1831301007) + Shared.Methods.DetectUrl(html) + StringLookup.akh(1831301051);
			htmlBody = htmlBody + StringLookup.akh(1831301095) + DateTime.Now.ToString(StringLookup.akh(1831301118)) + StringLookup.akh(1831301058);

			// The new message goes into the element with this id. The page loaded in the
			// constructor must contain it.
			var doc = webBrowser.Document.Body.Document.GetElementById(StringLookup.akh(1831301077));
			// Each branch creates a different element kind (1831301082 here, 1831299244 and
			// 1831299386 below), so the three message types can be styled apart.
			HtmlElement DivElement = doc.Document.CreateElement(StringLookup.akh(1831301082));
			DivElement.InnerHtml = htmlBody;
			doc.AppendChild(DivElement);
			// The same script runs after every append. Its argument is true only in the "mine"
			// branch.
			webBrowser.Document.InvokeScript(StringLookup.akh(1831299075), new object[] { false });
		}
		else if (mine)
		{
			// The user's own messages use bitmap 48 and a text prefix (1831299154) that other
			// users' messages share. The streamer branch uses its own prefix.
			htmlBody = htmlBody + StringLookup.akh(1831299088) + ImageEncoder.ToBase64(ImageResources.GetBitmap48(), ImageFormat.Png) + StringLookup.akh(1831300928) + from + StringLookup.akh(1831300944);
			htmlBody = htmlBody + StringLookup.akh(1831301029) + from + StringLookup.akh(1831301051);
			htmlBody = htmlBody + StringLookup.akh(1831299154) + Shared.Methods.DetectUrl(html) + StringLookup.akh(1831301051);
			htmlBody = htmlBody + StringLookup.akh(1831301095) + DateTime.Now.ToString(StringLookup.akh(1831301118)) + StringLookup.akh(1831301058);

			var doc = webBrowser.Document.Body.Document.GetElementById(StringLookup.akh(1831301077));
			HtmlElement DivElement = doc.Document.CreateElement(StringLookup.akh(1831299244));
			DivElement.InnerHtml = htmlBody;
			doc.AppendChild(DivElement);
			// true tells the script this message was the user's own.
			webBrowser.Document.InvokeScript(StringLookup.akh(1831299075), new object[] { true });
		}
		else
		{
			// Other users' messages use bitmap 43.
			htmlBody = htmlBody + StringLookup.akh(1831299209) + ImageEncoder.ToBase64(ImageResources.GetBitmap43(), ImageFormat.Png) + StringLookup.akh(1831300928) + from + StringLookup.akh(1831300944);
			// Only this branch puts forecolor into the name fragment, so every other sender in
			// this control is shown in the same per-control color.
			htmlBody = htmlBody + StringLookup.akh(1831299276) + forecolor + StringLookup.akh(1831299380) + from + StringLookup.akh(1831301051);
			htmlBody = htmlBody + StringLookup.akh(1831299154) + Shared.Methods.DetectUrl(html) + StringLookup.akh(1831301051);
			htmlBody = htmlBody + StringLookup.akh(1831301095) + DateTime.Now.ToString(StringLookup.akh(1831301118)) + StringLookup.akh(1831301058);

			// The element lookup and append are the same as in the other two branches. The element
			// kind created next is the one difference.
			var doc = webBrowser.Document.Body.Document.GetElementById(StringLookup.akh(1831301077));
			HtmlElement DivElement = doc.Document.CreateElement(StringLookup.akh(1831299386));
			DivElement.InnerHtml = htmlBody;
			doc.AppendChild(DivElement);
			webBrowser.Document.InvokeScript(StringLookup.akh(1831299075), new object[] { false });
		}
	}

	/// <summary>
	/// Enter sends the message but keeps the input active, unlike the send button.
	/// </summary>
	private void textBoxEX2_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			// Suppressing the key press means no KeyPress event follows for Enter. No newline or
			// beep is produced, and no typing packet is queued for it.
			e.SuppressKeyPress = true;
			sendMessage(false);
		}
	}

	/// <summary>
	/// Each character typed queues one Typing packet for the channel and uses one sequence number.
	/// Nothing limits how often packets are queued.
	/// </summary>
	private void textBoxEX2_KeyPress(object sender, KeyPressEventArgs e)
	{
		// Unlike chat messages, this goes into the session's sending queue with a zero value and
		// no payload, instead of through SendData.
		session.pfAddPacketToSendingQueue(new Shared.Packet(session.RootDevice.ID, channelId, Shared.BroadcastTypes.Route, Shared.DataTypes.Typing, session.NextSequence(), 0, null));
	}

	/// <summary>
	/// Signature used to re-run MarkActivity on the UI thread.
	/// </summary>
	private delegate void RefreshDelegate();
	/// <summary>
	/// Matches AppendMessage's parameters so Invoke can pass them through unchanged.
	/// </summary>
	private delegate void AppendMessageDelegate(bool mine, string from, string html, bool addStreamerIcon);
}
