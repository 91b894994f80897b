// Restaurant.Group (an int in the game code)
public enum RestaurantGroup
{
}
