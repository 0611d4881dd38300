/*
 * Maps each of the ten story slots to the 2D point where its speech cloud appears. The five left
 * slots (LUp to LDown) descend from (-90, 320) to (-260, -140), and the right slots mirror them,
 * so RMid (7) gives (175, 90).
 */
using UnityEngine;
using CharacterDefinition;

public static class StoryPositionExt
{
	public static Vector2 GetPosition(this StoryPosition position)
	{
		Vector2[] positions = new Vector2[]
		{
			new Vector2(-90, 320),
			new Vector2(-133, 205),
			new Vector2(-175, 90),
			new Vector2(-218, -25),
			new Vector2(-260, -140),
            new Vector2(90, 320),
			new Vector2(133, 205),
			new Vector2(175, 90),
			new Vector2(218, -25),
			new Vector2(260, -140)
		};

		return positions[(int)position];
	}
}
