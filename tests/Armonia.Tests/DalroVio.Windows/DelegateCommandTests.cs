using System.Windows.Input;
using DalroVio.Windows.Input;
using Xunit;

namespace Armonia.Tests.WindowsInfrastructure;

public class DelegateCommandTests
{
    [Fact]
    public void Command_RunsOnlyWhenAllowed_AndTellsWhenThatMayHaveChanged()
    {
        var allowed = false;
        var runs = 0;
        ICommand command = new DelegateCommand(() => runs++, () => allowed);
        var changes = 0;
        command.CanExecuteChanged += (s, e) => changes++;

        command.Execute(null);
        allowed = true;
        Assert.True(command.TryRaiseCanExecuteChanged());
        command.Execute(null);

        Assert.Equal((1, 1), (runs, changes));
    }

    [Fact]
    public void TypedCommand_ConvertsMarkupText_AndNullToDefault()
    {
        var received = new List<bool>();
        var command = new DelegateCommand<bool>(received.Add, value => value || received.Count == 0);

        command.Execute(null);
        command.Execute("True");
        command.Execute(false);

        Assert.Equal(new[] { false, true }, received);
    }
}
