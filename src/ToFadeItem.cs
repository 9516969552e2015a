/// <summary>
/// Names the three kinds of target a fade can act on: a UI text, a UI image or a sprite.
/// </summary>
public enum ToFadeItem { Text, UIImage, Sprite };
