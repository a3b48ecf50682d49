// Stand-in for NGUI's UIFilledSprite: the sprite kind the game uses for its filled bars
// (fillAmount, inherited from UISprite).
public class UIFilledSprite : UISprite
{
}
