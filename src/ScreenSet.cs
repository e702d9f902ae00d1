/// <summary>
/// Holds one fixed resolution and its width-to-height ratio; 1920 by 1080 gives about 1.78.
/// </summary>
public class ScreenSet
{
    public int width { get; private set; }
    public int height {  get; private set; }
    public float ratio { get; private set; }

    public ScreenSet(int width, int height)
    {
        this.width = width;
        this.height = height;
        ratio = (float)width / height;
    }
}
