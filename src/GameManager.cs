/*
 * Holds a public GameMode value on GameManager, which derives from Singleton<GameManager>.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public GameMode mode;
}
