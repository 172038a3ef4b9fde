/*
 * Enum values stored on model rows or read from configuration by name.
 */
namespace Common.Enums
{
    public enum TypRejestruView
    {
        Sprzedazy
    }

    public enum DaneFakturyStatus
    {
        NOWY
    }

    public enum ProgramFkTyp
    {
        Optima
    }
}
