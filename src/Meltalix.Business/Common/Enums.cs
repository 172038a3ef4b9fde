namespace Common.Enums
{
    public enum TypRejestruView
    {
        Sprzedazy,
        Zakupu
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
