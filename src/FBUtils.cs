/*
 * Holds Facebook-related player data: a component with a list of User records, the User type with
 * its JSON conversions and score ordering, and static friend and score lists that all code shares.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using OnePF;

public class FBUtils : MonoBehaviour
{

    public List<User> users;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }




}

public class User : IComparer<User>
{
    public string Name;
    public string avatarName;
    public List<LevelObj> levels;

    public int currentLevel = 1;

    public User(string _name, string _avatarName, List<LevelObj> _levels)
    {
        Name = _name;
        avatarName = _avatarName;
        // The list itself is copied, so later adding to or removing from the caller's list does
        // not change this User.
        levels = new List<LevelObj>(_levels.ToArray());
    }

    public static implicit operator JSON(User value)
    {
        JSON json = new JSON();
        // Only name and avatar are written here, while the explicit conversion back also reads a
        // "levels" array.
        json["name"] = value.Name;
        json["avatar"] = value.avatarName;
        return json;
    }

    public static explicit operator User(JSON value)
    {
        return new User(value.ToString("name"), value.ToString("avatar"),
                        new List<LevelObj>(LevelObj.Array(value.ToArray<JSON>("levels"))));
    }

    public static User[] Array(JSON[] array)
    {
        List<User> users = new List<User>();
        for (int i = 0; i < array.Length; i++)
        {
            users.Add((User)array[i]);
        }
        return users.ToArray();
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        // Equality compares Name only; a non-null argument that is not a User throws
        // InvalidCastException at this cast.
        User user = (User)obj;
        return this.Name == user.Name;
    }

    public int Compare(User x, User y)
    {
        // Sorts ascending by the high score at index currentLevel. That index defaults to 1, the
        // second entry, so each user compared needs at least two levels.
        return x.levels[currentLevel].highScore.CompareTo(y.levels[currentLevel].highScore);
    }
}

public class FB_Preference
{

    public static List<string> listIdFriends = new List<string>();
    public static List<object> Friends = new List<object>();

    public static List<object> ScoreList = new List<object>();

    void Start()
    {

    }

    void Update()
    {

    }
}
