using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Held by each level select button: its text, its unlock state and its three stars.
/// </summary>
public class LevelButton : MonoBehaviour
{
    public Text LevelText;
    public int unlocked;
    public GameObject Star1, Star2, Star3;
}
