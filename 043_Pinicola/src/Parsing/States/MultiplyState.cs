namespace Pinicola.Parsing.States
{
    /// <summary>
    /// Определяет состояние автомата, при котором производится 
    /// умножение значений методом класса DataManager.
    /// IMPORT
    /// <Multiply variable="" value=""/>
    /// EXPORT
    /// BEGIN
    ///   VARIABLE := VARIALBE * VALUE
    /// END
    /// </summary>
    class MultiplyState : State
    {
        #region Constructor
        public MultiplyState(IEventSink eventSink,
            Pinicola.Parsing.DataModel.StateMachineData data)
            : base(eventSink, data)
        {
        }

        #endregion

        #region Override

        public static readonly MachineEvent endTagMultiplyEvent =
            new MachineEvent("endTagMultiply");

        /// <summary>
        /// Обработка тэга </Multiply>
        /// </summary>
        public override void EndMultiply()
        {
            // The multiplication is not done here. This only builds the action from the stored
            // strings, then casts the end event.
            CreateMultiplyAction();
            eventSink.CastEvent(endTagMultiplyEvent);
        }


        /// <summary>
        /// Обработка атрибута <Multiply variable=""/>
        /// </summary>
        /// <param name="val">Значение атрибута</param>
        public override void AttributeVariable(string val)
        {
            // Attributes may come in either order. Each handler only stores its raw string, and no
            // number is parsed at this point.
            data.Multiply.Variable = val;
        }


        /// <summary>
        /// Обработка атрибута <Multiply value=""/>
        /// </summary>
        /// <param name="val">Значение атрибута</param>
        public override void AttributeValue(string val)
        {
            // The value is kept as a string, exactly as it appears in the attribute.
            data.Multiply.Value = val;
        }

        #endregion
    }
}
