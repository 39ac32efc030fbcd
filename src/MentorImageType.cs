/*
 * Marks a mentor image as the left or the right one.
 */
using UnityEngine;

public class MentorImageType : MonoBehaviour
{
	public enum MentorType
	{
		leftMentor,
		rightMentor
	}

	public MentorType mentorImageType;
}
