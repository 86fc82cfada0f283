/*
 * The kinds of room. None is the zero value, used where no room is meant (a labourer with no
 * priority). The five production rooms come in the order resources pass through them.
 */
public enum RoomType
{
	None,

	MintOffice,
	MeltingHouse,
	BeatingHouse,
	BlankingHouse,
	CoiningHouse,

	GuardHouse,
	WardensOffice,
	EngravingHouse,
}
