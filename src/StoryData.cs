using System;

/// <summary>
/// One story chapter as StoryManager reads it: who speaks each line, the lines, the line after
/// which the left character leaves (-1 for none) and the lines that fire a gimmick.
/// </summary>
[Serializable]
public class StoryData
{
	public bool[] speakerL;
	public string[] talk;
	public int hideNumL = -1;
	public int[] gimmickNums;
}
