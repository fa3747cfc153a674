# Example form: two amounts, their total, a check box when the total is over 1000,
# and the filing status spelled out.
# ***** Profile Classes *****
class Individual
  attr_accessor :first_name, :last_name
end
# ***** Field Data *****
box1_1 = ''
box1_2 = ''
box1_3 = ''
box1_4 = ''
box1_5 = ''
box1_6 = ''
box1_7 = ''
# ***** Calculations *****
$, = "\002"
$\ = "\003"
$CUR = '%0.2f'
filer = Individual.new

def a_larger_than_b(a, b)
  return a.to_f > b.to_f
end

box1_3 = $CUR % (box1_1.to_f + box1_2.to_f)
if a_larger_than_b(box1_3, 1000)
  box1_5 = 'X'
else
  box1_5 = ''
end
box1_7 = case box1_6
  when '1' then 'SINGLE'
  when '2' then 'JOINT'
  else ''
end
# End of Dataflow
print 'box1_3', box1_3
print 'box1_5', box1_5
print 'box1_7', box1_7
