/// <summary>
/// The game's enums. OBJECTIVE indexes ObjectiveManager's objectives and the checkboxes; ANSWER and
/// DIALOGUE_OPTION are matched by name with the dialogue's comments and extraData; MOOD_CHANGE
/// values are added to the boss's mood.
/// </summary>
public enum OBJECTIVE { LOCATE_QG, GET_OUT_ALIVE, BOSS_IDENTITY, TRIAD_PLAN, STEAL_DIAMOND }

public enum ANSWER { YES, NO, SMILE, CRY, LAUGH, SAD, LUNGS, CHEW, FART, SPIT, FOOD_IN_MOUTH, FOOT, LOOK_PLATE, LOOK_PAINTING, LOOK_SAFE, LOOK_TUTO }

public enum DIALOGUE_OPTION
{
    KILL_PLAYER,
    TUTO_ACTION, END_TUTO_ACTION,
    TUTO_CHEW, END_TUTO_CHEW,
    TUTO_LUNGS, END_TUTO_LUNGS,
    TUTO_SPIT, END_TUTO_SPIT,
    TUTO_LOOK, END_TUTO_LOOK,
    TUTO_DOWN, END_TUTO_DOWN,
    TUTO_YES_NO, END_TUTO_YES_NO,
    TUTO_FACES, END_TUTO_FACES,
    FACE_, MOOD_, IDENTITY, CENTER
}

public enum MOOD_CHANGE { BIT_LESS = -5, LESS = -10, LOT_LESS = -20, LOT_LOT_LESS = -40 }

public enum FART_SOUND_LEVEL { SMALL, MEDIUM, LOUD }

public enum INTERRACTIBLE { NONE, PLATE, GLASS, SAFE }
