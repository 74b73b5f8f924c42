/// <summary>
/// One line of a Text's vertex stream for TextSpacing: six stream vertices a character.
/// </summary>
public class Line
{
    private int _StartVertexIndex;
    private int _EndVertexIndex;

    public Line(int startVertexIndex, int characterCount)
    {
        _StartVertexIndex = startVertexIndex;
        _EndVertexIndex = startVertexIndex + characterCount * 6 - 1;
    }

    public int StartVertexIndex
    {
        get { return _StartVertexIndex; }
    }

    public int EndVertexIndex
    {
        get { return _EndVertexIndex; }
    }
}
