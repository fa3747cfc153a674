# Stand-in for Ruby's Windows-only Win32API library, which forms' doc.rb load with
# require 'Win32API' to show message boxes. Found through RubyArgumentsFormat (-I <this folder>).
# Any function is accepted and does nothing; a call returns 1, what a message box returns for OK.
class Win32API
  def initialize(dll, func, params, ret)
  end

  def call(*args)
    1
  end

  alias Call call
end
