/// <summary>
/// Event types for EventService: loaded carries image info, click carries a URL, the rest carry
/// nothing.
/// </summary>
public class Messages {

	public class PROMOTION_LOADED : EventBaseArg<PromotionHttp.PromotionImageInfo>
	{}

	public class PROMOTION_CLICK : EventBaseArg<string>
	{}

	public class PROMOTION_CLOSE : EventBase
	{}

	public class ADS_INTERSTITIAL_LOADED : EventBase
	{}

	public class ADS_BANNER_LOADED : EventBase
	{}

}
