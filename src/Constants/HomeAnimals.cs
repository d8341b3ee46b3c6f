namespace Velterel.Constants
{
    public enum HomeAnimals
    {
        Dog,
        Mouse,
        Turtle,
        Canary,
        Rabbit,
        Cat,
        Parrot,
        Snail,
        Iguana,
        Frog
    }
}
