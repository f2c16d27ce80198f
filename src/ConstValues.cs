/// <summary>
/// Named constants shared across the game: scene objects, road sections and shapes, tutorial
/// messages and states, hero roles and skills, items, obstacles, coin layouts, pickup states and
/// effects. Each member after the first takes the next number, so inserting or reordering a member
/// shifts every later value. Some enums start at 1 and others at 0, which matters wherever a value
/// is stored or used as an index. Here values run from TREE_SMALL_1 = 1 to CRYSTAL_1 = 13.
/// </summary>
public enum SceneObj_ID{
	TREE_SMALL_1 = 1,
	TREE_MIDDLE_1,
	TREE_LARGE_1,
	TREE_LARGE_2,
	TREE_LARGE_3,
	STONE_SMALL_1,
	STONE_MIDDLE_1,
	STONE_LARGE_1,
	STONE_LARGE_2,
	TORCH_SMALL_1,
	TORCH_MIDDLE_1,
	BIRD_1,
	CRYSTAL_1,
}
public enum SectionShapeType
{
	/// <summary>
	/// Numbered from 1, while RoadShapeType's ROAD_WALL, ROAD_HIGH and ROAD_LOW run 0 to 2, so
	/// same-named shapes differ by one in value.
	/// </summary>
	WALL = 1,
	HIGH = 2,
	LOW = 3
}

public enum SectionType
{
	/// <summary>
	/// Zero means no section; the rest run NORMAL 1–7, HIGH 8–13 and LOW 14–19, contiguous only
	/// while this order holds.
	/// </summary>
	SECTION_NONE = 0,

	SECTION_NORMAL_COMPLETE,
	SECTION_NORMAL_LEFT_BROKEN,
	SECTION_NORMAL_RIGHT_BROKEN,
	SECTION_NORMAL_LEFT_TURNING,
	SECTION_NORMAL_RIGHT_TURNING,
	SECTION_NORMAL_BOTH_TURNING,
	SECTION_NORMAL_LINK,

	SECTION_HIGH_COMPLETE,
	SECTION_HIGH_LEFT_TURNING,
	SECTION_HIGH_RIGHT_TURNING,
	SECTION_HIGH_BOTH_TURNING,
	SECTION_HIGH_LINK,
	SECTION_HIGH_SLOPE,

	SECTION_LOW_COMPLETE,
	SECTION_LOW_LEFT_TURNING,
	SECTION_LOW_RIGHT_TURNING,
	SECTION_LOW_BOTH_TURNING,
	SECTION_LOW_LINK,
	SECTION_LOW_SLOPE,
}

public enum TUTORIAL_MESSAGE
{
	SHOW_TIP_UP,
	SHOW_TIP_LEFT,
	SHOW_TIP_RIGHT,
	HERO_DIE,
	DEATH_DIE,
}

public enum TUTORIAL_STATE
{
	DISACTIVE,
	PREPARE,
	DOING,
	FAILD,
	FINISH,
}

/// <summary>
/// Starts at 1 in the order of RoleLogic's HeroTypeNameArr.
/// </summary>
public enum RoleType
{
	MAN_HERO = 1,
	GIRL_HERO,
	GIRL_DANCER,
	MAN_MAGICIAN,
	DEMON_HERO,
	ROBOT_HERO,
}

public enum RoleSkill
{
	ROLE_LIFE = 1,
	ROLE_POWER,
	ROLE_SOUL,
}

public enum AttackLevel
{
	/// <summary>
	/// Zero, so an unset AttackLevel field reads as Level_None.
	/// </summary>
	Level_None = 0,
	Level_One,
	Level_Two,
}

public enum DEATH_TYPE
{
	BURN,
	BLOCK,
	MONSTER,
}

/// <summary>
/// In the order of the shop's _invoke_item_upgrade1..5; indexes Common.ITEM_KEY_NAME.
/// </summary>
public enum Item_Type
{
	/// <summary>
	/// Starting at 0 makes each value its own zero-based position: Item_Spin is 4, the fifth entry.
	/// </summary>
	Item_Magnet = 0,
	Item_Dash,
	Item_Treasure,
	Item_Multi,
	Item_Spin,
}

public enum BlockID
{
	BLOCK_FireWall,
	BLOCK_Tree,
	BLOCK_FallTree,
	BLOCK_Skull,
	BLOCK_VINE,
	BLOCK_CRYSTAL,
}

public enum CoinListID
{
	COINLIST_ID_01,
	COINLIST_ID_02,
	COINLIST_ID_03,
}

public enum CoinListType
{
	COINLIST_STRAIGHT,
	COINLIST_CURVE,
}

public enum OrnamentID
{
	ORNAMENT_01,
}

public enum CoinState
{
	Coin_Wait,
	Coin_Sorb,
}

public enum JewelState
{
	Jewel_Wait,
	Jewel_Sorb,
}

public enum EFFECT_TYPE
{
	EFFECT_PICK,
	EFFECT_DOOR_BROKEN,
	EFFECT_REVIVE,
}

public enum RoadShapeType
{
	ROAD_WALL,
	ROAD_HIGH,
	ROAD_LOW,
}

public enum RoadHardLevel
{
	ROAD_SIMPLE,
}
