/*
 * Keeps one mutable parameter object for each element kind the parser handles and exposes each one
 * through a get-only property. The constructor builds every object once, and each property simply
 * returns the stored reference, so all code holding this instance reads and writes the same
 * objects. Nothing here clears or copies those objects, so any reset between two elements of the
 * same kind has to happen outside this class.
 */
namespace Pinicola.Parsing.DataModel
{
	/// <summary>
	/// One parameter object per element kind, all created in the constructor, so none of the
	/// getters below ever returns null.
	/// </summary>
	internal class StateMachineData
	{		
		/// <summary>
		/// Each field is private and written only in the constructor, so its matching property is
		/// the only way to reach it. A field added to this list without an assignment in the
		/// constructor would stay null and break the no-null promise stated above.
		/// </summary>
		private InterfaceParams iface;
		private ScriptParams script;
		private ScreenParams screen;
		private ButtonParams button;
		private ImageParams image;
		private SoundParams sound;
		private VariableParams variable;
		private HandlerParams handler;
		private SetParams setParams;
		private AddParams add;
		private MultiplyParams multiply;
		private PercentParams percent;
		private PlaySoundParams playSound;
		private CallParams call;
		private ActivateScreenParams activateScreen;
		private RedrawParams redraw;
		private SetButtonStateParams setButtonState;
		private NormalImageParams normalImage;
		private PressedImageParams pressedImage;
		private DisabledImageParams disabledImage;
		private BackgroundImageParams backgroundImage;
		private CellImageParams cellImage;
		private RequestParams request;
		private PrintCheckParams printCheck;
		private NumboxParams numbox;
		private NumpadParams numpad;
		private KeypadListenerParams keypadListener;
		private ClickEventParams clickEvent;
		private IncompleteEventParams incompleteEvent;
		private CompleteEventParams completeEvent;
		private FontParams font;
		private TimerParams timer;
		private SetTimerStateParams setTimerState;
		private ScanCodeParams scanCode;
		private BannerParams banner;
		private BannerImageParams bannerImage;
		private IfParams ifParams;
		private GenKeyParams genKey;
		private TextBoxParams textBox;
		private CompareParams compareParams;
		private ParseParams parseParams;
		private EnableBillAcceptorParams enableBillAcceptor;
		private AcceptCardParams acceptCardParams;
		private CallSimpleDeviceParams callSimpleDeviceParams;
		private ChargeCardParams chargeCardParams;
		private LoadPropertiesParams loadPropertiesParams;
		private FormatStringParams formatStringParams;

		/// <summary>
		/// Every field is created here, up front, and never replaced afterwards. Each property
		/// therefore hands out the same object on every call. Values written while handling one
		/// element stay visible to later readers until something overwrites them.
		/// </summary>
		public StateMachineData()
		{
			// The assignments do not have to follow the declaration order. None of these
			// constructors reads another field, so lines can be moved freely as long as every
			// field is assigned at least once. Percent, for example, is declared beside Add and
			// Multiply but created much further down.
			iface = new InterfaceParams();
			script = new ScriptParams();
			screen = new ScreenParams();
			button = new ButtonParams();
			image = new ImageParams();
			sound = new SoundParams();
			variable = new VariableParams();
			handler = new HandlerParams();
			setParams = new SetParams();
			add = new AddParams();
			multiply = new MultiplyParams();
			playSound = new PlaySoundParams();
			call = new CallParams();
			activateScreen = new ActivateScreenParams();
			redraw = new RedrawParams();
			setButtonState = new SetButtonStateParams();
			normalImage = new NormalImageParams();
			pressedImage = new PressedImageParams();
			disabledImage = new DisabledImageParams();
			backgroundImage = new BackgroundImageParams();
			cellImage = new CellImageParams();
			redraw = new RedrawParams();
			printCheck = new PrintCheckParams();
			request = new RequestParams();
			numbox = new NumboxParams();
			numpad = new NumpadParams();
			keypadListener = new KeypadListenerParams();
			clickEvent = new ClickEventParams();
			incompleteEvent = new IncompleteEventParams();
			completeEvent = new CompleteEventParams();
			font = new FontParams();
			timer = new TimerParams();
			setTimerState = new SetTimerStateParams();
			scanCode = new ScanCodeParams();
			banner = new BannerParams();
			bannerImage = new BannerImageParams();
			ifParams = new IfParams();
			genKey = new GenKeyParams();
			textBox = new TextBoxParams();
			percent = new PercentParams();
			compareParams = new CompareParams();
			parseParams = new ParseParams();
			enableBillAcceptor = new EnableBillAcceptorParams();
			acceptCardParams = new AcceptCardParams();
			callSimpleDeviceParams = new CallSimpleDeviceParams();
			chargeCardParams = new ChargeCardParams();
			loadPropertiesParams = new LoadPropertiesParams();
			formatStringParams = new FormatStringParams();
		}

		/// <summary>
		/// The getters have no setters, so callers change the shared objects in place rather than
		/// swapping them out.
		/// </summary>
		public InterfaceParams Interface
		{
			// The getter returns the field directly, with no lazy creation. It therefore depends
			// on the constructor's assignment, and repeated calls cost nothing and yield the same
			// reference.
			get { return iface; }
		}
		
		public ScriptParams Script
		{
			get { return script; }
		}

		public ScreenParams Screen
		{
			get { return screen; }
		}

		public ButtonParams Button
		{
			get { return button; }
		}

		public ImageParams Image
		{
			get { return image; }
		}

		public SoundParams Sound
		{
			get { return sound; }
		}

		public VariableParams Variable
		{
			get { return variable; }
		}

		public HandlerParams Handler
		{
			get { return handler; }
		}

		/// <summary>
		/// The property name Set differs from its field name setParams. Callers reach the object
		/// only by the property name, so renaming the field is harmless, but renaming the property
		/// changes every caller.
		/// </summary>
		public SetParams Set
		{
			get { return setParams; }
		}

		public AddParams Add
		{
			get { return add; }
		}
		
		public MultiplyParams Multiply
		{
			get { return multiply; }
		}

		public PlaySoundParams PlaySound
		{
			get { return playSound; }
		}

		public CallParams Call
		{
			get { return call; }
		}

		public ActivateScreenParams ActivateScreen
		{
			get { return activateScreen; }
		}
		 
		public RedrawParams Redraw
		{
			get { return redraw; }
		}

		public SetButtonStateParams SetButtonState
		{
			get { return setButtonState; }
		}

		public NormalImageParams NormalImage
		{
			get { return normalImage; }
		}

		public PressedImageParams PressedImage
		{
			get { return pressedImage; }
		}

		public DisabledImageParams DisabledImage
		{
			get { return disabledImage; }
		}

		public BackgroundImageParams BackgroundImage
		{
			get { return backgroundImage; }
		}

		public CellImageParams CellImage
		{
			get { return cellImage; }
		}

        public RequestParams Request
		{
			get { return request; }
		}

        public PrintCheckParams PrintCheck
		{
			get { return printCheck; }
		}

        public NumboxParams Numbox
		{
			get { return numbox; }
		}

        public NumpadParams Numpad
		{
			get { return numpad; }
		}

		public KeypadListenerParams KeypadListener
		{
			get { return keypadListener; }
		}

		public ClickEventParams ClickEvent
		{
			get { return clickEvent; }
		}

		public IncompleteEventParams IncompleteEvent
		{
			get { return incompleteEvent; }
		}

		public CompleteEventParams CompleteEvent
		{
			get { return completeEvent; }
		}

		public FontParams Font
		{
			get { return font; }
		}

		public TimerParams Timer
		{
			get { return timer; }
		}

		public SetTimerStateParams SetTimerState
		{
			get { return setTimerState; }
		}

		public ScanCodeParams ScanCode
		{
			get { return scanCode; }
		}

		public BannerParams Banner
		{
			get { return banner; }
		}

		public BannerImageParams BannerImage
		{
			get { return bannerImage; }
		}

		/// <summary>
		/// The property If is backed by ifParams in the same way, and Compare and Parse below are
		/// backed by compareParams and parseParams.
		/// </summary>
		public IfParams If
		{
			get { return ifParams; }
		}

		public GenKeyParams GenKey
		{
			get { return genKey; }
		}

		public TextBoxParams TextBox
		{
			get { return textBox; }
		}

		public PercentParams Percent
		{
			get { return percent; }
		}

		public CompareParams Compare
		{
			get { return compareParams; }
		}

		public ParseParams Parse
		{
			get { return parseParams; }
		}
		
		public EnableBillAcceptorParams EnableBillAcceptor
		{
			get { return enableBillAcceptor; }
		}

		/// <summary>
		/// The fields for these properties carry a Params suffix, while the others do not. The
		/// mapping is still one field to one property.
		/// </summary>
		public AcceptCardParams AcceptCard
		{
			get { return acceptCardParams; }
		}

		public CallSimpleDeviceParams CallSimpleDevice
		{
			get { return callSimpleDeviceParams; }
		}

		public ChargeCardParams ChargeCard
		{
			get { return chargeCardParams; }
		}

		public LoadPropertiesParams LoadProperties
		{
			get { return loadPropertiesParams; }
		}

		/// <summary>
		/// A new element kind needs three matching edits in this class: a field, a constructor
		/// assignment and a getter like this one. Leaving out the assignment makes the getter
		/// return null.
		/// </summary>
		public FormatStringParams FormatString
		{
			get { return formatStringParams; }
		}
	}
}
