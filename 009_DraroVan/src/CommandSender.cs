using log4net;

namespace DraroVan
{
    /// <summary>
    /// Retries a driver call that reports success by returning true.
    /// </summary>
    class CommandSender
    {
        public delegate bool DriverCommand();

        private readonly int attemptCount;

        public CommandSender(int attemptCount)
        {
            this.attemptCount = attemptCount;
        }

        /// <summary>
        /// Отправляет команду command драйвера несколько раз до тех, пока
        /// не превысит число попыток,
        ///  заданное в конструкторе. Если command возвращает true, отправка прекращается ,
        ///  потому что предполагается, что драйвер принял команду и отработал.
        /// </summary>
        /// <param name="command">драйверная функция, которую нужно вызвать,
        /// а точнее, ссылка на нее</param>
        /// <returns>true, если отправлять функцию драйверу удалось, false- иначе</returns>
        public bool ExecuteCommand(DriverCommand command)        
        {
            // With attemptCount 3 the command runs at most 4 times: the first call plus 3 retries.
            // With attemptCount 0 it runs once, and a negative count also gives one call.
            int attemptsCounter = 0;
            
            // No pause between calls, so retries follow each other at once.
            while(command() == false)
            {
                attemptsCounter++;
                if(attemptsCounter>attemptCount)
                {
                    //если больше неудачно отправлять нет смысла
                    return false;
                }
            }

            return true;
        }
    }
}
