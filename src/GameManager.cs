/*
 * Declares an empty GameManager singleton component with no members of its own.
 */
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
}
