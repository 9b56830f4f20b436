/*
 * Static fields hold level and mode values shared across scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class tempVar : MonoBehaviour
{
	public static int playLevelPark=4;
	public static int[] Levels=new int[6];
	public static string GameMode="Story";
}
