/// <summary>
/// Lists language codes as enum values, with EN first at value 0.
/// </summary>
public enum Languages
{
    EN,
    RU,
    UR,
    AR,
    ZH,
    DE,
    DA,
    ES,
    FI,
    FR,
    ID,
    HE,
    HI,
    IT,
    JA,
    KO,
    MS,
    NL,
    FL,
    PL,
    PT,
    RO,
    SV,
    TH,
    TR,
    UK,
    VI
}
