// ProTrade and DalvoVio are one app under two namespace names; each side uses the other's types unqualified.
global using ProTrade;
global using DalvoVio;
