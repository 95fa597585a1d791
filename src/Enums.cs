/// <summary>
/// Three food enums: good or bad kind, name, and handling state.
/// </summary>
public enum TipoComida { Good, Bad }

public enum NombreComida { Queso, Rata, Tomate, Calcetin, Zanahoria, Carne, Pescado, Apio,Cebolla }

public enum EstadoComida { Inactive, Grabbed, Showing, Waiting, Falling, Dropped, Threw }
