/*
 * Plain data record: string id and user, long score and rank, int win/lose counts, Texture2D
 * avatar.
 */
using UnityEngine;

public class User 
{
    public string id;
    public string user;
    public long score;
    public long rank;
    public int win;
    public int lose;
    public Texture2D avatar;
}
