/// <summary>
/// Crown boss unlock level and the tag names objects are compared against.
/// </summary>
public static class GHConst {
	public const int LEVEL_UNLOCK_CROWN_BOSS = 5;
	public const string TAG_BODY_PART = "BodyPart";
	public const string TAG_WALL = "Wall";
}
