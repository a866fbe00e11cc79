namespace Pinicola.Activity.Variables
{
	/// <summary>
	/// Обработчик событий изменения переменной.
	/// </summary>
	public delegate void VariableChangeHandler(Variable variable);
}
