namespace DalroVio.Entities
{
  /// <summary>
  /// Rappresenta il callback che un componente può trasmettere ai propri componenti memento per richiedere l'esecuzione di un comando
  /// </summary>
  /// <param name="command">Il comando da produrre</param>
  /// <returns>Le operazioni da eseguire. Se null nessuna operazione viene eseguita</returns>
  public delegate Operation[] CommandCallBack(Command command);
}
