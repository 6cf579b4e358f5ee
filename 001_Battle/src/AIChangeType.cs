/*
 * Enumerates behavior changes such as closing in, waiting, attacking, moving, rotating, squatting
 * and standing.
 */
using UnityEngine;

public enum AIChangeType
{
    ToNear,
    Wait,
    Attack,
    AttackCur,
    Combo,
    Sprint,
    Forward,
    Back,
    Stay,
    ChangeFace,
    ChangeAtkAction,
    MoveDown, //往下移
    MoveUp,//往上移

    Rota,//旋转

    Squat,
    Stand,
}
