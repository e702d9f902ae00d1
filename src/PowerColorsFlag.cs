/// <summary>
/// Power colours and their combinations; single colours reuse PowerColor's numeric values.
/// </summary>
public enum PowerColorsFlag
{
    None = PowerColor.None,
    White = PowerColor.White,
    Blue = PowerColor.Blue,
    Purple = PowerColor.Purple,
    BlueWhite = 4,
    PurpleWhite = 5,
    PurpleBlue = 6,
    PurpleBlueWhite = 7,
}
