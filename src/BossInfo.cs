/// <summary>
/// Describes a boss's look and voice as one immutable value. Each of the 13 enums names the options
/// for one feature, such as hair, clothing or shoes. BossInfo holds one value of each enum in a
/// readonly field, set once by its constructor.
/// </summary>
public enum BossID { Custom }
public enum SkinID { White }
public enum ClothingID { JoeOffice, DaveLegal, DickLaughing, LennieGraveRobber, CarloVamp, BorisDwarf, JackWizard, DickPrince, AlwinMerman, ChrisRichDude }
public enum ShoeID { JoeOffice, CarloPunk, JoeDevil, GitaR1D1, CarloBully, JoeGrandpa, JoeRobo, IanScientist, CarloChef, SatoCavity }
public enum BeardID { JoeOffice }
public enum EyeID { JoeOffice }
public enum HairID { JoeOffice, DmitryRudolph, ChrisFreeman, JustinSteven, MarkOldman, AlisonChatty, JoeZeus, EastMonkey }
public enum NoseID { None }
public enum FaceBlemishID { None }
public enum HatID { CrownJoe }
public enum GlassesID { None }
public enum MouthID { JoeOffice }
public enum BossVoiceID { Default }

/// <summary>
/// The look and voice of one boss.
/// </summary>
public class BossInfo {
	
	public readonly BossID bossID;
	public readonly SkinID skinID;
	public readonly ClothingID clothingID;
	public readonly ShoeID shoeID;
	public readonly BeardID beardID;
	public readonly EyeID eyeID;
	public readonly HairID hairID;
	public readonly NoseID noseID;
	public readonly FaceBlemishID faceBlemishID;
	public readonly HatID hatID;
	public readonly GlassesID glassesID;
	public readonly MouthID mouthID;
	public readonly BossVoiceID bossVoiceID;
	
	/// <summary>
	/// The parameters follow the field order. The enums share member names, such as JoeOffice, but
	/// are distinct types, so passing arguments in the wrong order does not compile.
	/// </summary>
	public BossInfo(BossID bossID, SkinID skinID, ClothingID clothingID, ShoeID shoeID, BeardID beardID, EyeID eyeID, HairID hairID,
				NoseID noseID, FaceBlemishID faceBlemishID, HatID hatID, GlassesID glassesID, MouthID mouthID, BossVoiceID bossVoiceID)
	{
		this.bossID = bossID;
		this.skinID = skinID;
		this.clothingID = clothingID;
		this.shoeID = shoeID;
		this.beardID = beardID;
		this.eyeID = eyeID;
		this.hairID = hairID;
		this.noseID = noseID;
		this.faceBlemishID = faceBlemishID;
		this.hatID = hatID;
		this.glassesID = glassesID;
		this.mouthID = mouthID;
		this.bossVoiceID = bossVoiceID;
	}
}
