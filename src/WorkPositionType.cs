/*
 * How a worker stands or sits at a work area, and which way it faces there.
 */
public enum WorkPositionType
{
	StandingFacingLeft,
	StandingFacingRight,
	SittingFacingLeft,
	SittingFacingRight,
}
