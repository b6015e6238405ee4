/*
 * Defines enumerations for shapes, reachability, list modes, model and scanner kinds, order
 * filters, order view settings, chart legend placement, request status, technical indicators and
 * widget navigation.
 */
namespace ProTrade
{
	public enum IndicatorsShape
	{
		Circle = 0,
		Square = 1,
	}

	public enum InternetReachabilityStatus
	{
		NotReachable = 0,
		Reachable = 1,
	}

	public enum Mode
	{
		Default = 0,
		Gainer = 1,
		Loser = 2,
	}

	public enum ModelType
	{
		Default = 0,
		Form = 1,
		Page = 2,
		PARENT = 3,
		MobileSearch_scanner = 4,
	}

	public enum OrderFilterType
	{
		All = 0,
		open = 1,
		complete = 2,
		cancelled = 3,
	}

	/// <summary>
	/// Values run 0 to 18 consecutively rather than as powers of two, so each identifies a single
	/// setting and they cannot be combined with bitwise OR.
	/// </summary>
	internal enum OrderViewType
	{
		IsEditMode = 0,
		IsTransactionChangeDisabled = 1,
		IsProdcutChangeEnabled = 2,
		IsRetentionChangeEnabled = 3,
		IsOrderChangeEnabled = 4,
		IsBOEnabled = 5,
		IsQtyEnabled = 6,
		IsValidityTimeVisible = 7,
		IsValidityDateVisible = 8,
		IsValidityDaysVisible = 9,
		IsMarketProtectionEnabled = 10,
		IsLotSizeLabelVisible = 11,
		IsDiscQuantityVisible = 12,
		IsDiscLotSizeLabelVisible = 13,
		IsValidityVisible = 14,
		IsMarketProtectionVisible = 15,
		IsTriggerPriceRangeVisible = 16,
		IsTriggerPriceVisible = 17,
		IsAmoVisible = 18,
	}

	public enum PieChartLegendPlacement
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 of an unset field of this type matches no
		/// named member.
		/// </summary>
		LEFT = 1,
		TOP = 2,
		RIGHT = 3,
		BOTTOM = 4,
	}

	public enum RequestStatus
	{
		Requested = 0,
		NoNetwork = 1,
	}

	public enum ScannerType
	{
		Default = 0,
		All = 1,
		Custom = 2,
	}

	public enum TECHINDICATOR
	{
		RSI = 0,
		MOMENTUM = 1,
		BOLLINGERBAND = 2,
		ACCUMULATIONDISTRIBTION = 3,
		EMA = 4,
		SMA = 5,
		STOCHASTIC = 6,
		ATR = 7,
		MACD = 8,
		TMA = 9,
		VOLUME = 10,
		WMA = 11,
		TSF = 12,
		WSAR = 13,
		PSAR = 14,
		LLV = 15,
		CCI = 16,
		SD = 17,
		MP = 18,
		UO = 19,
		CMO = 20,
		TP = 21,
		LR = 22,
		LRS = 23,
		LRA = 24,
		LRI = 25,
		WCP = 26,
		PRC = 27,
		AROON = 28,
		AROONOSC = 29,
		BOP = 30,
		MFI = 31,
		OBV = 32,
		TR = 33,
		AVGDEV = 34,
		ADX = 35,
		DX = 36,
		IMI = 37,
		TRIX = 38,
		DEMA = 39,
		TEMA = 40,
		APO = 41,
		PPO = 42,
		KAMA = 43,
		ADOSC = 44,
		VRC = 45,
		VAR = 46,
		NATR = 47,
		AVGPRC = 48,
		HHV = 49,
		CLEARALL = 50,
	}

	public enum WidgetNavigationType
	{
		None = 0,
		Page = 1,
		Popup = 2,
		/// <summary>
		/// All equals 3, which is Page (1) combined with Popup (2) by bitwise OR, although the enum
		/// is not marked Flags.
		/// </summary>
		All = 3,
	}
}
